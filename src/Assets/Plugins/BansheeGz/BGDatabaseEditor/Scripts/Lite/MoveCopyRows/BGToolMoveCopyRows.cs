/*
 * Copies or moves rows from the table selected in the Hierarchy view (the source meta) into
 * another table that the user picks (the target meta). Ui rebuilds the screen on each editor pass.
 * It re-reads the active selection, clears the pairing state when the source or target goes away,
 * and lets the user map source fields to target fields. fieldPairs is the state shared by Ui, the
 * toolbar, the pair list and DoIt: picking a target fills it by matching field names, and the user
 * can then add or remove pairs by hand. DoIt checks these pairs again, creates one target row per
 * chosen source row and copies each paired value, and it deletes the source rows when moving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGToolMoveCopyRows : BGEntityTool
	{
		/// <summary>
		/// Maps each source field to the target field whose values it receives; keys are source
		/// fields, so a source field appears in at most one pair.
		/// </summary>
		private readonly Dictionary<BGField, BGField> fieldPairs = new Dictionary<BGField, BGField>();

		/// <summary>
		/// Only takes effect when copyMode is on index 0; in Insert New mode DoIt ignores it even
		/// if it was left true.
		/// </summary>
		private bool                           deleteOldEntities;
		private BGMetaEntity                   sourceMeta;
		private BGMetaEntity                   targetMeta;
		private BGTableView<BGField>           scrollView;
		private BGField                        sourceField;
		private BGField                        targetField;
		public  override string Title => "BGToolMoveCopyRows.Title";
		public override string Description => "BGToolMoveCopyRows.Description" + "\n\n<b>" + "Update Existing" + "</b> - " + "BGToolMoveCopyRows.Description.UpdateExisting" + "\n\n<b>" + "Insert New" + "</b>- " + "BGToolMoveCopyRows.Description.InsertNew";
		protected override Vector2 Size => new Vector2(500, 600);
		protected override bool RequireWindow => true;

		/// <summary>
		/// copyMode index 0 is Update Existing and 1 is Insert New; sourceSelection index 0 is
		/// Selected and 1 is All. labelWidth is static, so it already holds 120 when these instance
		/// initializers run.
		/// </summary>
		private BGButtonGroup copyMode = new BGButtonGroup(new GUIContent("Strategy"),labelWidth,
				new[]
				{
					new GUIContent("u" + "Update Existing"),
					new GUIContent("+" + "Insert New")
				}, new[] {100, 100})
			,
			sourceSelection = new BGButtonGroup(new GUIContent("Entities"), labelWidth, new[] {new GUIContent("Selected"), new GUIContent("All")}, new[] {100, 100});

		private static readonly int labelWidth = 120;

		public override void Ui()
		{
			string error = null;
			var selection = BGEntitySelection.RetrieveFromActiveTable(ref error, RepaintWindow);

			if (error != null || selection?.EntitySelection == null)
			{
				sourceMeta                = null;
				Reset();
				ErrorShow(error ?? "Select a table or a page in Hierarchy View");
				return;
			}

			var tmp = selection.EntitySelection;
			if (tmp.Meta == null)
			{
				ErrorShow("Please select a selection with at least one meta in Hierarchy view");
				return;
			}

			// A different or deleted source invalidates the target and every pair, because the
			// pairs hold fields of the old source.
			if (tmp.Meta != sourceMeta || sourceMeta.IsDeleted)
			{
				sourceMeta = tmp.Meta;
				Reset();
			}

			if (targetMeta != null && targetMeta.IsDeleted) Reset();

			BGEditorUtility.Horizontal(Ui_sourceMeta);
			BGEditorUtility.Horizontal(Ui_targetMeta);

			if (targetMeta is BGMetaNestedContract)
			{
				ErrorShow("Nested metas are not supported");
				return;
			}
			if (targetMeta!=null && BGLocalizationEditorUglyHacks.ExcludedFromRowsCopyMove(targetMeta)){
				ErrorShow("Selected meta cannot be the target");
				return;
			}

			copyMode.Gui();
			sourceSelection.Gui();

			BGEditorUtility.Horizontal(() =>
			{
				BGEditorUtility.Label(" "+"Strategy_name", labelWidth);
				BGEditorUtility.Label(tmp.Count + " of " + (sourceMeta != null ? sourceMeta.CountEntities.ToString() : "-"));
			});

			// The move toggle can be edited only in Update Existing mode.
			using (BGUsingEditor.DisableGUI(copyMode.Current != 0))
				deleteOldEntities = EditorGUILayout.Toggle(new GUIContent("Move rows (delete old ones)","UniqueString"), deleteOldEntities,BGStyle.Editor_toggle);

			if (sourceMeta != null && targetMeta != null){
				// The pair list is created lazily, once both tables exist.
				if (scrollView == null) scrollView = new ScrollView(this);

				BGEditorUtility.Horizontal(Ui_toolbar);
				scrollView.Gui();
			}
		}

		/// <summary>
		/// Three levels of reset: Reset also drops the target, ResetState1 drops the pairs and the
		/// picked fields, and ResetState drops only the two picked fields.
		/// </summary>
		private void Reset()
		{
			targetMeta = null;
			ResetState1();
		}

		private void ResetState()
		{
			sourceField = null;
			targetField = null;
		}

		private void ResetState1()
		{
			ResetState();
			fieldPairs.Clear();
		}

		/// <summary>
		/// Rebuilds the automatic pairing from scratch: the name fields are paired directly, and
		/// then every other source field is matched by name against the target.
		/// </summary>
		private void RefreshState()
		{
			ResetState1();
			if (sourceMeta == null || targetMeta == null) return;

			Add(sourceMeta.NameField, targetMeta.NameField);

			// The predicate skips entity-name fields, since the name pair was already added above.
			sourceMeta.ForEachField(AddIfNecessary,
				delegate (BGField field)
				{
					//handled in the Add for the entity name
					return !(field is BGFieldEntityNameContract);
				});
		}

		private void Add(BGField sourceField, BGField targetField) => fieldPairs[sourceField] = targetField;
		private void Remove(BGField sourceField) => fieldPairs.Remove(sourceField);

		/// <summary>
		/// A source field is paired only if the target has a field with the same name and the two
		/// pass AcceptableCopyField.
		/// </summary>
		private void AddIfNecessary(BGField field)
		{
			var target = targetMeta.GetField(field.Name, false);
			if (target == null) return;
			if (!AcceptableCopyField(field, target)) return;
			Add(field, target);
		}

		private bool AcceptableCopyField(BGField sourceField, BGField targetField)
		{
			// Two string-contract fields are accepted at once, and none of the later checks run
			// for them.
			if (sourceField is BGFieldStringAContract)
			{
				if (targetField is BGFieldStringAContract) return true;
			}

			//we cannot copy nested fields yet
			if (sourceField is BGFieldNested) return false;

			if (BGLocalizationEditorUglyHacks.ExcludedFromBatchUpdate(sourceField) || BGLocalizationEditorUglyHacks.ExcludedFromBatchUpdate(targetField)) return false;
			if (!BGReplacementUtils.AreFieldTypesEqual(sourceField, targetField)) return false;
			{
				// Asset-loader fields must use the same loader class on both sides.
				var sourceAssetLoader = sourceField as BGAssetLoaderA.WithLoaderI;
				if (sourceAssetLoader != null && sourceAssetLoader.AssetLoader.GetType() !=
				    ((BGAssetLoaderA.WithLoaderI) targetField).AssetLoader.GetType()) return false;
			}

			switch (sourceField)
			{
				case BGFieldUnityObject fieldAsset:
					// When either side names an asset type, both the asset type and the subclass
					// flag must be equal; when both types are null, the pair is accepted.
					if (fieldAsset.AssetType != null || ((BGFieldUnityObject) targetField).AssetType != null)
					{
						if (fieldAsset.AssetType != ((BGFieldUnityObject) targetField).AssetType) return false;
						if (fieldAsset.AllowSubclasses != ((BGFieldUnityObject) targetField).AllowSubclasses) return false;
					}

					break;
				case BGFieldEnumI fieldEnum:
					if (fieldEnum.EnumType != ((BGFieldEnumI) targetField).EnumType) return false;
					break;
				case BGRelationI relation:
					if (!Equals(relation.RelatedMeta, ((BGRelationI) targetField).RelatedMeta)) return false;
					break;
				case BGManyTablesRelationI relation2:
					var meta = ((BGManyTablesRelationI) targetField).RelatedMetas;
					// The target may be a superset: source {A,B} with target {A,B,C} passes, but
					// source {A,B} with target {A} fails.
					if (!relation2.RelatedMetas.All(meta.Contains)) return false;
					break;
				case BGFieldUnityObjectList fieldAssetList:
					if (fieldAssetList.AssetType != null || ((BGFieldUnityObjectList) targetField).AssetType != null)
					{
						if (fieldAssetList.AssetType != ((BGFieldUnityObjectList) targetField).AssetType) return false;
						if (fieldAssetList.AllowSubclasses != ((BGFieldUnityObjectList) targetField).AllowSubclasses)
							return false;
					}

					break;
			}

			return true;
		}

		private void ErrorShow(string str) => BGEditorUtility.HelpBox(str, MessageType.Error);

		private void RepaintWindow()
		{
			Repaint();
		}

		public override void DoIt()
		{
			// These checks repeat the Ui checks, because the state can change between drawing and
			// running.
			BGEditorUtility.ExitIf(sourceMeta == null, "Source table is not selected");
			BGEditorUtility.ExitIf(targetMeta == null, "Target table is not selected");
			BGEditorUtility.ExitIf(targetMeta is BGMetaNestedContract, "Entity name cannot be changed,nested entities cannot be copied");
			BGEditorUtility.ExitIf(BGLocalizationEditorUglyHacks.ExcludedFromRowsCopyMove(targetMeta), "Selected meta cannot be the target");
			var deleteChecker = BGAddonManagerModding.RepoProtection;
			BGEditorUtility.ExitIf( deleteChecker!=null && deleteChecker.IsAddDisabled(targetMeta.Id), "You may not add new entities to current table");

			// The stored pairs are checked again here, because fields may have been deleted or
			// moved to another table after they were paired.
			foreach (var field in fieldPairs)
			{
				BGEditorUtility.ExitIf(field.Key.IsDeleted, "Some source fields were deleted");
				BGEditorUtility.ExitIf(field.Value.IsDeleted, "Some target fields were deleted");
				BGEditorUtility.ExitIf(!Equals(field.Key.Meta, sourceMeta), "Source field no longer belongs to source meta");
				BGEditorUtility.ExitIf(!Equals(field.Value.Meta, targetMeta), "Target field no longer belongs to target meta");
			}

			BGEntitySelection sourceFilter = null;

			// In Selected mode the selection is read again at run time and must be non-empty; in
			// All mode sourceFilter stays null and every row passes the filter below.
			if (sourceSelection.Current==0)
			{

				string error = null;
				var sourceSelections = BGEntitySelection.RetrieveFromActiveTable(ref error, RepaintWindow);
				if (sourceSelections!=null) sourceFilter = sourceSelections.EntitySelection;

				BGEditorUtility.ExitIf(error != null, error);
				BGEditorUtility.ExitIf(sourceFilter == null, "No entities selected");
				BGEditorUtility.ExitIf(sourceFilter.Selected.Count==0, "Selection is empty");
			}


			// Fewer pairs than source fields means some columns won't be copied, so the user must
			// confirm. For example, 3 pairs out of 5 fields asks first, and declining does
			// nothing.
			if (fieldPairs.Count < sourceMeta.CountFields)
			{
				if (!BGEditorUtility.Confirm("Confirm incomplete copy," + fieldPairs.Count + "(s) out of " + sourceMeta.CountFields + " field(s) selected. Do you want to proceed?")) return;
			}

			var sourceEntities = sourceMeta.FindEntities(delegate(BGEntity entity)
			{
				if (sourceFilter == null) return true;
				return sourceFilter.IsSelected(entity);
			});
			BGEditorUtility.ExitIf(sourceEntities.Count == 0, "No entities to move/copy. Please check your filters");

			var updateExisting = copyMode.Current == 0;

			var moveData = updateExisting && deleteOldEntities;

			var targetEntities = new List<BGEntity>();
			// Target rows are created in the same order as sourceEntities, so index i of both
			// lists refers to the same row in the loop below. When moving, each target row reuses
			// its source row's Id.
			foreach (var sourceEntity in sourceEntities)
			{
				targetEntities.Add(moveData ? targetMeta.NewEntity(sourceEntity.Id) : targetMeta.NewEntity());
			}

			foreach (var pair in fieldPairs)
			{
				var sourceField1 = pair.Key;
				var targetField1 = pair.Value;


				// Values are read by source Id and Index and written by target Id, one field at a
				// time over all rows.
				for (var i = 0; i < sourceEntities.Count; i++) targetField1.CopyValue(sourceField1, sourceEntities[i].Id, sourceEntities[i].Index,targetEntities[i].Id);
			}

			if (updateExisting && deleteOldEntities)
			{
				var deleteEntities = new List<BGEntity>(sourceEntities);
				// Rows protected from deletion stay in the source table even though their values
				// were copied.
				if (deleteChecker != null)deleteEntities.RemoveAll(delegate(BGEntity entity) { return deleteChecker.IsDeleteDisabled(entity.MetaId,entity.Id); });
				sourceMeta.DeleteEntities(deleteEntities);

				// The selection is cleared because its rows have just been deleted.
				sourceFilter?.Clear();
			}

			BGEditorUtility.ExitOk(sourceEntities.Count + "row(s)" + (updateExisting?" moved/copied into target meta" : " inserted into target meta"));
		}

		private void Ui_sourceMeta()
		{
			BGEditorUtility.Label("Source " + " "+ "table", labelWidth);
			BGEditorUtility.Label(sourceMeta.Name);
		}

		private void Ui_targetMeta()
		{
			BGEditorUtility.Label("Target"+" "+ "table", labelWidth);
			if (GUILayout.Button(targetMeta == null ? "Select..." : targetMeta.Name, targetMeta == null ? BGStyle.ButtonError : BGStyle.Button))
			{
				// The selector offers every table except the source itself.
				var scroll = new MetaSelectorScroll(targetMeta, delegate(BGMetaEntity meta) { return !Equals(meta, sourceMeta); });
				scroll.OnSelect = delegate(BGMetaEntity meta)
				{
					if (meta == null) Reset();
					else
					{
						// Reset comes before the target is set, so the old target's pairs are
						// dropped; RefreshState then pairs the new target.
						Reset();

						targetMeta = meta;

						RefreshState();
					}

					scroll.CloseWindow();
				};
				BGPopup.Popup("Select Target Meta", 400, 500, delegate(BGPopup popup) { scroll.Show(popup); });
			}
		}


		private void Ui_toolbar()
		{
			BGEditorUtility.Label("Field/value " + "pairs", 96);
			BGEditorUtility.Label(fieldPairs.Count + " of " + sourceMeta.CountFields);

			// Only source fields that are not yet paired can be chosen.
			BGEntityTool.ShowField(sourceMeta, sourceField, delegate(BGField field) { sourceField = field; }, delegate(BGField field) { return !fieldPairs.ContainsKey(field); }, "Source {columnlowercase}:", 60);

			// A target field can be chosen only after a source field is picked, and only among
			// unpaired fields that AcceptableCopyField accepts for that source field.
			using (BGUsingEditor.DisableGUI(sourceField == null))
				BGEntityTool.ShowField(targetMeta, targetField, delegate(BGField field) { targetField = field; }, delegate(BGField field) { return !fieldPairs.ContainsValue(field) && AcceptableCopyField(sourceField, field); }, "Target{columnlowercase}:", 60);

			using (BGUsingEditor.DisableGUI(sourceField == null || targetField == null))
			{
				if (BGEditorUtility.Button("Pair", 100))
				{
					Add(sourceField, targetField);
					// The picked fields are cleared once the pair is stored, ready for the next
					// pair.
					ResetState();
					BGEditorUtility.ExitGui();
				}
			}

			GUILayout.FlexibleSpace();
		}

		/// <summary>
		/// Shows one row per paired source field, with the source name, the paired target field's
		/// name and an Unpair button. The row lambdas read tool.fieldPairs each time they run, so
		/// the list follows later changes.
		/// </summary>
		private class ScrollView : BGTableView<BGField>
		{
			private readonly BGToolMoveCopyRows tool;
			public ScrollView(BGToolMoveCopyRows tool)
			    : base(
				    () => tool.fieldPairs.Keys.ToList(), f => f.Name, () => 200, () => 200,
				    () => BGStyle.ButtonDelete, f => "Unpair", () => BGEditorUtility.MinRowHeight,
				    f => BGUtil.Get(tool.fieldPairs, f).Name, delegate(BGField field)
				    {
					    tool.Remove(field);
					    tool.ResetState();
					    BGEditorUtility.ExitGui();
				    })
			    {
				    this.tool = tool;
			    }
		}
	}

}
