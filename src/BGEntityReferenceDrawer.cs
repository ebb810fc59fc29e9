/*
 * Draws the inspector control for a single entity reference, stored as an id string. The meta
 * comes either from a picker row or from the field's constraint, and the stored id is resolved to
 * show the entity's name on a button. Pressing the button first offers the press to
 * BGEntityNavigation and otherwise opens the meta's entity chooser. A drag-and-drop area over the
 * button accepts entities and can switch the stored meta along with the entity. Any pending
 * navigation effect is processed after EndProperty.
 */
using System;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[CustomPropertyDrawer (typeof(BGEntityReference), true)]
	public partial class BGEntityReferenceDrawer : BGMetaReferenceDrawer
	{
		public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
		{
			// While the editor is entering play mode but not yet playing, only a message is drawn.
			if (!EditorApplication.isPlaying  && EditorApplication.isPlayingOrWillChangePlaymode)
			{
				GUI.Label(position, BGEditorUtility.CANT_USE_ENTITY_REF, EditorStyles.label);
				return;
			}
			
	
			if (!BGRepo.DefaultRepoLoaded)
				BGRepo.Load();
	
			var oneLine = IsMultiline(property);


			var entityProp = property.FindPropertyRelative(ENTITY);
			
			BGMetaEntity meta = null;
			EditorGUI.BeginProperty(position, label, property);
			try
			{
				if (oneLine)
					meta = ShowMeta(new Rect(position){height = EditorGUIUtility.singleLineHeight}, property, label, () =>
					{
						// A new meta invalidates the old entity id, so it is cleared.
						entityProp.stringValue = null;
					});
				else
				{
					if (!ExtractMeta(position, property, ref meta))
						return;
				}

				using (BGUsingEditor.DisableGUI(meta == null))
				{
					Rect buttonRect;

					if (oneLine)
					{
						buttonRect = new Rect(position){y = position.y + EditorGUIUtility.singleLineHeight + EditorGUIUtility.standardVerticalSpacing, height = EditorGUIUtility.singleLineHeight};
						buttonRect = EditorGUI.PrefixLabel(buttonRect, new GUIContent(BGEditorUtility.REF_ENTITIES));
					}
					else
						buttonRect = EditorGUI.PrefixLabel(position, label);
					BGEntity entity = null;
					if (meta != null)
					{
						var id = GetId(entityProp.stringValue);
						if (!id.IsEmpty)
							entity = meta.GetEntity(id);
					}

					if (GUI.Button(buttonRect, entity == null ? BGEditorUtility.NOT_SET : BGEditorUtility.GetEntityName(entity), entity == null ? BGStyle.ButtonError: BGStyle.Button))
					{
						// If navigation consumes the press, the chooser is not opened.
						if (BGEntityNavigation.OnNavigationButtonPressed(entity, BGEntityNavigation.EffectOrigin.RefField))
							return;
						
						if (meta != null) BGMetaManagerA.GetManager(meta.GetType()).ChoseObject(meta, entity1 => SetReference(entityProp, entity1));
					}

					// The drop area must receive events even when the GUI is disabled for a
					// missing meta. Enabled is forced on here and restored afterwards.
					var enabled = GUI.enabled;
					GUI.enabled = true;
					BGEntityDragNDrop.DragArea(buttonRect, entity1 =>
					{
						// An entity from another meta, or a drop with no meta set, is rejected
						// when a non-empty constraint differs. Otherwise the entity id and the
						// META id are written under one undo record.
						if (meta == null || meta.Id != entity1.MetaId)
						{
							//detect meta restriction
							MemberInfo propInfo = null;
							var entityRef = GetTargetObjectOfProperty(property, ref propInfo) as BGEntityReference;
							if (!entityRef.MetaIdConstraint.IsEmpty && entity1.MetaId != entityRef.MetaIdConstraint)
							{
								BGEditorUtility.ShowInfo(BGPopup.BGPopupConstMessages.M_incompatible_entity_box_to_field, true);
								return;
							}
							
							Undo.RecordObject(entityProp.serializedObject.targetObject, BGRepo.CHANGE_VALUE);
							entityProp.stringValue = entity1.Id.ToString();
							property.FindPropertyRelative(META).stringValue = entity1.MetaId.ToString();
							entityProp.serializedObject.ApplyModifiedProperties();
							return;
						}

						// When the metas match, only the entity id changes.
						SetReference(entityProp, entity1);

					});
					GUI.enabled = enabled;
				}
			}
			finally
			{
				EditorGUI.EndProperty();
			}

			// The returns at the play-mode check, at ExtractMeta and after navigation skip this
			// call.
			BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.RefField);
		}


		/// <summary>
		/// A null entity clears the stored id. Undo is recorded before the write.
		/// </summary>
		internal static void SetReference(SerializedProperty entityProp, BGEntity entity)
		{
			Undo.RecordObject(entityProp.serializedObject.targetObject, BGRepo.CHANGE_VALUE);
			entityProp.stringValue = entity == null ? null : entity.Id.ToString();
			entityProp.serializedObject.ApplyModifiedProperties();
		}

		public override float GetPropertyHeight(SerializedProperty property, GUIContent label) =>
			IsMultiline(property) ? EditorGUIUtility.singleLineHeight * 2 + EditorGUIUtility.standardVerticalSpacing * (2 - 1): EditorGUIUtility.singleLineHeight;


		/// <summary>
		/// This is a prefix match, so any type name starting with MULTILINE_TYPE_NAME gets the
		/// two-row layout.
		/// </summary>
		private static bool IsMultiline(SerializedProperty property) => property.type.StartsWith(MULTILINE_TYPE_NAME);
	}
}
