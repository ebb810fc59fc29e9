using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>Pop up window with current entity</summary>
	public class BGEntityEditWindow : EditorWindow
	{
		readonly List<Tuple<BGField, BGFieldManagerA>> managers = new List<Tuple<BGField, BGFieldManagerA>>();
		BGEntity entity;
		BGScrollView.DefaultScrollView scrollView;

		///<summary>width of control in FieldContext</summary>
		public int FieldValueWidth => Math.Max((int) (EditorGUIUtility.currentViewWidth - EditorGUIUtility.labelWidth) - 42, 60);

		///<summary>current content</summary>
		public BGEntityViewContext Context => new BGEntityViewContext(BGEntityViewContext.ModeEnum.Editor);
		///<summary>Field context used to display fields in config panel</summary>
		public BGFieldViewContext FieldContext => new BGFieldViewContext(FieldValueWidth, BGEditorUtility.MinRowHeight);
		///<summary>Field name options</summary>
		public GUILayoutOption[] LabelOptions => new[] {GUILayout.Width(EditorGUIUtility.labelWidth + 4), GUILayout.Height(BGEditorUtility.MinRowHeight)};

		///<summary>show entity window</summary>
		///<param name="entity">entity to show</param>
		public static void OpenWindow(BGEntity entity)
		{
			// GetWindow reuses an open instance, so opening another entity replaces the one shown.
			var window = (BGEntityEditWindow) GetWindow(typeof(BGEntityEditWindow));
			window.Entity = entity;
			window.titleContent = new GUIContent(Consts.BGReposUpperName + " entity");
			window.Show();
		}

		BGEntity Entity
		{
			set
			{
				// A new scroll view for each entity resets the scroll position.
				scrollView = new BGScrollView.DefaultScrollView(ShowFieldsInternal, false, false);
				entity = value;
				managers.Clear();
				//get managers
				entity.Meta.ForEachField(field => { managers.Add(Tuple.Create(field, BGFieldManagerA.GetManager(field.GetType()))); });
			}
		}

		void OnGUI()
		{
			//Other primitive scripts can access BGEntity after it has been deleted only
			//now we need to do special processing if user deleted active entity 

			BGEditorUtility.WindowLayout(null, () =>
			{
				// The entity or its table can be deleted elsewhere while this window stays open.
				// Everything below dereferences entity.Meta, so drawing stops here.
				if (entity == null || entity.IsDeleted || entity.Meta == null || entity.Meta.IsDeleted)
				{
					BGEditorUtility.HelpBox("Entity has been already detached or deleted", MessageType.Error);
					return;
				}

				Gui();
			});
		}

		void OnDestroy()
		{
			//clear, don't know if needed, no direct Instance variables captured inside
			scrollView = null;
		}

		void Gui()
		{
			//some buttons
			if (Toolbar()) return;

			ShowFields();
		}

		void ShowFields()
		{
			GUILayout.Space(2);

			//create panel
			BGEditorUtility.TabPanel("Entity " + entity.Meta.Name + " fields:", () => { scrollView.Gui(); });
		}

		void ShowFieldsInternal()
		{
			//context
			var context = Context;
			var fieldContext = FieldContext;
			var labelOptions = LabelOptions;

			//actually show fields
			for (var i = 0; i < managers.Count; i++)
			{
				var (field, manager) = managers[i];

				// The name field is hidden when the table uses empty names.
				if (entity.Meta.EmptyName && field is BGFieldEntityNameContract) continue;

				BGEditorUtility.Horizontal(() =>
				{
					//name
                    GUILayout.Label(field.Name, (i == 0) ? BGStyle.CellHeader : BGStyle.CellHeaderLRB, labelOptions);

					//value
					manager.Edit(context, field, entity, fieldContext);
				});
			}
		}

		bool Toolbar()
		{
			//some magic with exit gui upon deletion
			var closeRequested = false;

			BGEditorUtility.Horizontal(() =>
			{
				//delete button
				if (BGEditorUtility.Button(
					new GUIContent("Delete", "Delete entity and close this window"),
					80))
				{
					//delete
					entity.Delete();
					Close();
					closeRequested = true;
					return;
				}

				//Id
				BGEditorUtility.Label("Id");
				// The returned text is discarded, so the Id can be selected and copied but not
				// edited.
				EditorGUILayout.TextField(entity.Id.ToString() ?? "", BGStyle.Editor_textField);

				GUILayout.FlexibleSpace();

                //navigation button
				if (BGEditorUtility.Button(
					new GUIContent("Navigate", "Navigate to entity in list"),
					70))
				{
					BGEntityNavigation.Navigate(BGEntityNavigation.GetPointer(entity), BGEntityNavigation.EffectOrigin.Buttons);
				}


                //Close
				if (BGEditorUtility.Button(
					new GUIContent("Close", "Close entity window"),
					50))
				{
					Close();
					closeRequested = true;
					return;
				}
            });
			return closeRequested;
		}
	}
}
