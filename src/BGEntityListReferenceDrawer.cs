/*
 * Draws the inspector control for a list of entity references, stored as a serialized array of id
 * strings. There are two layouts. In the two-row layout, ShowMeta puts a meta picker on the first
 * row and an entity-count button on the second. In the other layout, the meta comes from the
 * field's constraint through ExtractMeta. On every GUI pass the stored ids are resolved against
 * the meta to build a working list. The button opens a split-pane popup with that list on the left
 * and an entity chooser on the right, and every edit is saved through SetReferences.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[CustomPropertyDrawer (typeof(BGEntityListReference), true)]
	public partial class BGEntityListReferenceDrawer : BGMetaReferenceDrawer
	{
		public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
		{
			// Loads the default repository lazily so the meta and entity lookups below have data
			// to work with.
			if (!BGRepo.DefaultRepoLoaded)
				BGRepo.Load();
	
			// True selects the two-row layout where the user picks the meta. False uses the meta
			// fixed by the field's constraint.
			var oneLine = IsMultiline(property);


			var entityProp = property.FindPropertyRelative(ITEMS);
			
			BGMetaEntity meta = null;
			EditorGUI.BeginProperty(position, label, property);
			try
			{
				if (oneLine)
					meta = ShowMeta(new Rect(position){height = EditorGUIUtility.singleLineHeight}, property, label, () =>
					{
						// Stored ids belong to the previously chosen meta, so picking a meta
						// empties the array.
						entityProp.arraySize = 0;
					});
				else
				{
					// ExtractMeta has already drawn an error label over the whole rect. The
					// finally block still calls EndProperty on this early return.
					if (!ExtractMeta(position, property, ref meta))
						return;
				}

				using (BGUsingEditor.DisableGUI(meta == null))
				{
					Rect buttonRect;

					if (oneLine)
					{
						// The second row starts one line height plus one spacing below the top,
						// which matches the two-row height in GetPropertyHeight.
						buttonRect = new Rect(position){y = position.y + EditorGUIUtility.singleLineHeight + EditorGUIUtility.standardVerticalSpacing, height = EditorGUIUtility.singleLineHeight};
						buttonRect = EditorGUI.PrefixLabel(buttonRect, new GUIContent(BGEditorUtility.REF_ENTITIES));
					}
					else
						buttonRect = EditorGUI.PrefixLabel(position, label);
					// The list is rebuilt from the serialized ids on every pass, and empty or
					// unresolved ids are skipped. For example, three stored ids with one deleted
					// entity make the button read "2" followed by REF_ENTITIES.
					var entities = new List<BGEntity>();
					if (meta != null)
						for (int i = 0; i < entityProp.arraySize; i++)
						{
							BGEntity entity = null;
							var id = GetId(entityProp.GetArrayElementAtIndex(i).stringValue);
							if (!id.IsEmpty)
								entity = meta.GetEntity(id);
							if (entity != null)
								entities.Add(entity);
						}

					if (GUI.Button(buttonRect, entities.Count == 0 ? BGEditorUtility.NOT_SET : (entities.Count + BGEditorUtility.REF_ENTITIES), entities.Count == 0 ? BGStyle.ButtonError: BGStyle.Button))
					{

						// Until the split pane exists, the table width is left minus indent, which
						// is 320 - 18 = 302.
						var defWidth = 400;
						var indent = 18;
						var left = 320;

						//duplicates...
						MemberInfo propInfo = null;
						GetTargetObjectOfProperty(property, ref propInfo);
						// The AllowDuplicates attribute on the reflected member decides whether
						// one entity may appear several times in the list.
						var dublicates = propInfo.GetCustomAttributes(typeof(BGAttributeReferenceListAllowDuplicates), false).Length != 0;
						
						BGEntityViewContext context = new BGEntityViewContext(BGEntityViewContext.ModeEnum.Table, new BGHistoryManager(null));
						// The getter hands out the shared working list. The setter copies into it
						// only when given a different list, then saves.
						var relatedEntities = new BGRelatedEntitiesTable(() => entities, x =>
						{
							if (x != entities)
							{
								entities.Clear();
								entities.AddRange(x);
							}

							SetReferences(entityProp, entities);

						}, () => left - indent, context);

						var manager = BGMetaManagerA.GetManager(meta.GetType());
						var comboGui = manager.GetEntityChoser(meta);
						comboGui.ClearValueDisabled = true;
						// When duplicates are not allowed, entities already in the list are hidden
						// from the chooser.
						comboGui.Filter = entity => dublicates || ! entities.Contains(entity);
						comboGui.OnSelect = entity =>
						{
							if (entity == null)
								return;
							if (!dublicates && entities.Contains(entity))
								return;
							
							entities.Add(entity);
							SetReferences(entityProp, entities);
							// Clearing the selection lets the same entity be picked again. ExitGUI
							// ends the current IMGUI pass after the change.
							comboGui.Selected = null;
							GUIUtility.ExitGUI();
						};

						var scrollView = new BGScrollView.DefaultScrollView(comboGui.Gui, false, false);

						BGFieldManagerRelationMultiple.RelationSplitPane popupContent = null;
						
						// The content is built on the first draw callback because OnClear needs
						// the popup instance to close it.
						BGPopup2.Popup(BGFieldManagerText.CHANGE_VALUE, 900, defWidth, popup =>
						{
							if (popupContent == null)
							{
								relatedEntities.OnClear = () =>
								{
									entities.Clear();
									SetReferences(entityProp, entities);
									popup.Close();
								};
								popupContent = new BGFieldManagerRelationMultiple.RelationSplitPane(
									new BGView.DefaultView(() => BGEditorUtility.Horizontal(() =>
									{
										BGEditorUtility.Vertical(() => relatedEntities.Gui());
									})),
									new BGView.DefaultView(() => BGEditorUtility.Vertical(() => scrollView.Gui()))
								);
								// Once the pane exists, the table width follows the pane's left
								// width instead of the fixed value.
								relatedEntities.getWidth = () => (int)popupContent.GetLeftWidth() - indent;
							}

							popupContent.Gui();

						}, null, null, null);

					}
				}
			}
			finally
			{
				EditorGUI.EndProperty();
			}
		}

		/// <summary>
		/// Undo is recorded before writing. The array is resized to the exact count and every slot
		/// is overwritten in list order, so removed entries are dropped.
		/// </summary>
		private void SetReferences(SerializedProperty entityProp, List<BGEntity> entities)
		{
			Undo.RecordObject(entityProp.serializedObject.targetObject, BGRepo.CHANGE_VALUE);
			entityProp.arraySize = entities.Count;
			for (int i = 0; i < entities.Count; i++)
				entityProp.GetArrayElementAtIndex(i).stringValue = entities[i].Id.ToString();
			entityProp.serializedObject.ApplyModifiedProperties();
		}

		/// <summary>
		/// The two-row layout needs two line heights plus one spacing. Every other case gets one
		/// line.
		/// </summary>
		public override float GetPropertyHeight(SerializedProperty property, GUIContent label) =>
			IsMultiline(property) ? EditorGUIUtility.singleLineHeight * 2 + EditorGUIUtility.standardVerticalSpacing * (2 - 1): EditorGUIUtility.singleLineHeight;

		/// <summary>
		/// The property type must equal MULTILINE_TYPE_NAME exactly.
		/// </summary>
		private static bool IsMultiline(SerializedProperty property) => string.Equals(property.type, MULTILINE_TYPE_NAME);
	}
}
