/*
 * Base for entity tools offered in the batch toolbar menu. The menu keeps one shared instance per
 * tool type. Open creates a new instance of the same runtime type, hands it the selection, meta
 * and owner, and shows it in a ToolsWindow when RequireWindow is true or otherwise in a popup of
 * Size at the mouse. OpenInternal draws the common layout around the subclass Ui and runs DoIt
 * when Apply is clicked.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGEntityTool
	{
		/// <summary>
		/// The window or popup hosting this instance, used by Repaint.
		/// </summary>
		private EditorWindow window;
		public abstract string Title { get; }
		public abstract string Description { get; }
		protected BGMetaEntity Meta { get; private set; }
		protected BGEntity Owner { get; private set; }
		protected BGEntitySelection Selection { get; private set; }
		protected abstract Vector2 Size { get; }

		public void Open(BGEntitySelection selection, BGMetaEntity meta, BGEntity owner, Vector2 mousePos)
		{
			// A fresh instance keeps the shared menu instance unconfigured and gives each opening
			// its own state.
			var toolInstance = (BGEntityTool) Activator.CreateInstance(GetType());
			toolInstance.Selection = selection;
			toolInstance.Meta = meta;
			toolInstance.Owner = owner;
			if (toolInstance.RequireWindow)
			{
				var window = ScriptableObject.CreateInstance<ToolsWindow>();
				toolInstance.window = window;
				window.Tool = toolInstance;
				window.Show();
			}
			else
			{
				BGPopup.Popup(toolInstance.Title, toolInstance.Size.x, toolInstance.Size.y, popup =>
					{
						toolInstance.window = popup;
						OpenInternal(toolInstance, popup.Close);
					}, null, () => mousePos
				);
			}
		}

		protected virtual bool RequireWindow => false;

		private static void OpenInternal(BGEntityTool toolInstance, Action closeAction)
		{
			// A missing or deleted meta shows an error instead of the tool UI.
			if (toolInstance?.Meta == null || toolInstance.Meta.IsDeleted)
			{
				BGEditorUtility.HelpBox(BGTableEntities.CaptionMessageMetaNotSet, MessageType.Error);
				return;
			}

			BGEditorUtility.HelpBox(toolInstance.Description, MessageType.Info);
			toolInstance.Ui();
			GUILayout.Space(8);
			BGEditorUtility.Horizontal(() =>
				{
					GUILayout.FlexibleSpace();

					if (BGEditorUtility.Button(BGTableEntities.CaptionApply, 120))
					{
						// DoIt runs through CatchException; the popup then closes, while a
						// ToolsWindow passes no close action and stays open.
						BGEditorUtility.CatchException(toolInstance.DoIt);
						closeAction?.Invoke();
					}
				}
			);


			GUILayout.FlexibleSpace();
		}

		public virtual bool IsEnabled(BGMetaEntity meta) => true;

		public abstract void Ui();
		public abstract void DoIt();

		public class ToolsWindow : EditorWindow
		{
			private BGEntityTool tool;

			internal BGEntityTool Tool
			{
				get => tool;
				set
				{
					tool = value;
					if (tool != null)
					{
						titleContent = new GUIContent(tool.Title);
					}
				}
			}

			private void OnGUI()
			{
				BGEditorUtility.UniformStyle(() => OpenInternal(tool, null));
			}
		}

		protected void Repaint()
		{
			if (window != null)
			{
				window.Repaint();
			}
		}

		protected void ShowError(string message)
		{
			BGEditorUtility.HelpBox(message, MessageType.Error);
		}

		/// <summary>
		/// Shows the field name, or an error-styled not-set button. Clicking it opens a field
		/// selector that passes the chosen target field, or null, to onFieldSelect and then closes.
		/// </summary>
		protected static void ShowField(BGMetaEntity meta, BGField field, Action<BGField> onFieldSelect, Predicate<BGField> filter, string fieldName = "Field", int labelWidth = 120)
		{
			BGEditorUtility.Horizontal(() =>
			{
				if (!string.IsNullOrEmpty(fieldName)) BGEditorUtility.Label(fieldName, GUILayout.Width(120));
				if (GUILayout.Button(field != null ? field.Name : BGTableEntities.ErrorNotSet, field != null ? BGStyle.Button : BGStyle.ButtonError))
				{
					var fieldSelector = new BGFieldSelector(meta, field == null ? null : new BGDBField.FieldPath(field), filter);
					fieldSelector.OnSelect = fieldPath =>
						{
							onFieldSelect(fieldPath == null ? null : fieldPath.TargetField);
							fieldSelector.Close();
						};
					BGPopup.Popup(BGTableEntities.CaptionSelect, 400, 500, popup => fieldSelector.Open(popup), null, null);
				}
			});
		}
	}
}
