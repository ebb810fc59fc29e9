/*
 * Draws the inspector control for a reference to a field of a meta, stored as an id string. The
 * meta is chosen with ShowMeta or taken from the constraint through ExtractMeta, exactly as in the
 * entity drawers. The button shows the field name and opens a BGFieldComboGui popup to choose
 * another field. Subclasses can override IsBase to change the layout and AdditionalProperties to
 * draw extra controls after the button.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[CustomPropertyDrawer (typeof(BGFieldReference), true)]
	public partial class BGFieldReferenceDrawer : BGMetaReferenceDrawer
	{
		public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
		{
			if (!BGRepo.DefaultRepoLoaded)
				BGRepo.Load();
	
			var isBase = IsBase(property);

			var fieldProp = property.FindPropertyRelative(FIELD);
			
			BGMetaEntity meta = null;
			EditorGUI.BeginProperty(position, label, property);
			try
			{
				if (isBase)
					meta = ShowMeta(new Rect(position){height = EditorGUIUtility.singleLineHeight}, property, label, () =>
					{
						// Changing the meta clears the field id, since fields belong to one meta.
						fieldProp.stringValue = null;
					});
				else
				{
					if (!ExtractMeta(position, property, ref meta))
						return;
				}

				using (BGUsingEditor.DisableGUI(meta == null))
				{
					Rect buttonRect;

					if (isBase)
					{
						buttonRect = new Rect(position){y = position.y + EditorGUIUtility.singleLineHeight + EditorGUIUtility.standardVerticalSpacing, height = EditorGUIUtility.singleLineHeight};
						buttonRect = EditorGUI.PrefixLabel(buttonRect, new GUIContent(BGEditorUtility.REF_ENTITIES));
					}
					else
						buttonRect = EditorGUI.PrefixLabel(position, label);
					BGField field = null;
					if (meta != null)
					{
						var id = GetId(fieldProp.stringValue);
						if (!id.IsEmpty)
							field = meta.GetField(id, false);
					}

					if (GUI.Button(buttonRect, field == null ? BGEditorUtility.NOT_SET : field.Name, field == null ? BGStyle.ButtonError: BGStyle.Button))
					{
						// The combo starts with the current field, which may be null, as its
						// selection.
						var pane =
							new BGFieldComboGui(meta, new BGDBField.FieldPath(field, null),
								null);
						// OnSelect is set in the second callback, which receives the popup, so the
						// handler can close it. A null path clears the reference.
						BGPopup.Popup(BGFieldManagerEntityReference.CHOSE_FIELD, 400, 500, popup => pane.Gui(), popup =>
						{
							pane.OnSelect = fieldPath =>
							{
								popup.Close();
								SetReference(fieldProp,fieldPath == null? null: fieldPath.TargetField);
								GUIUtility.ExitGUI();
							};
						}, null, null);
					}

					// Runs inside the try, so EndProperty still follows. The base implementation
					// draws nothing.
					AdditionalProperties(isBase, position, label, meta, property, fieldProp);
					return;
				}
			}
			finally
			{
				EditorGUI.EndProperty();
			}
		}

		protected virtual void AdditionalProperties(bool isBase, Rect position, GUIContent label, BGMetaEntity metaEntity, SerializedProperty property, SerializedProperty fieldProp)
		{

		}

		/// <summary>
		/// Writes the field id, or null to clear, under an undo record and applies it at once.
		/// </summary>
		private static void SetReference(SerializedProperty entityProp, BGField field)
		{
			Undo.RecordObject(entityProp.serializedObject.targetObject, BGRepo.CHANGE_VALUE);
			entityProp.stringValue = field == null? null: field.Id.ToString();
			entityProp.serializedObject.ApplyModifiedProperties();
		}

		public override float GetPropertyHeight(SerializedProperty property, GUIContent label) =>
			IsBase(property) ? EditorGUIUtility.singleLineHeight * 2 + EditorGUIUtility.standardVerticalSpacing * (2 - 1): EditorGUIUtility.singleLineHeight;


		/// <summary>
		/// Virtual so subclasses decide which property types use the two-row layout and height.
		/// </summary>
		protected virtual bool IsBase(SerializedProperty property) => string.Equals(property.type, MULTILINE_TYPE_NAME);
	}
}
