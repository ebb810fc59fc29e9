/*
 * Draws the editor table for a batch binder's field binders. Each binder gets three columns: the
 * table (meta), the field path and the entity, and the shown result is the binder's current value.
 * Every column is a button that either navigates or opens a picker. Each picker callback records
 * undo on batchBinder, rewrites the binder's meta, field and entity id strings, then calls
 * EffectChangeMetaOrEntityOnAddBinder to repaint and, in play mode, rebind. Changing the meta
 * clears the field and entity ids. Choosing a field clears targets through SetField unless the
 * value type still matches.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGBindersTableField : BGBindersTable<BGDBField>
	{

		// context popup
		private EditorWindow popupWindow;

		protected override Type GetValueType(BGDBField binder)
		{
			return binder.FieldType;

		}

		protected override void ShowResult(BGDBField item, float totalWidth)
		{
			var value = item.ValueToBind;
			// A null value is shown as a localized placeholder instead of an empty cell.
			var valueString = value == null ? BGLoc.Ed_Field_SourceValueNull : value.ToString();
			// Values containing a newline use a text area so every line is visible; single-line
			// values use a label at the minimum row height.
			if (valueString.IndexOf('\n') != -1)
			{
				GUILayout.TextArea(valueString, BGStyle.Editor_textArea, GUILayout.Width(totalWidth));
			}
			else
			{
				GUILayout.Label(valueString, BGStyle.Editor_textField, BGEditorUtility.GetOptions(totalWidth, BGEditorUtility.MinRowHeight));
			}
		}

		protected override void AddColumnsInternal(float availableSpace)
		{
			var repo = BGRepo.I;
			// The three columns share the space equally, e.g. 600 becomes 200 each.
			var width = availableSpace / 3f;
			columns.Add(new Column(
				width,
				BGLoc.Ed_Field_Entity,
				BGLoc.Tip_Ed_Field_Entity,
				(key, field, options) =>
				{
					// The meta is resolved from the stored id string; if it is not found, the
					// button shows a placeholder in the invalid style.
					var meta = repo[BGId.Parse(((BGDBField) field).MetaIdString)];
					var isValid = meta != null;
					var value = GUILayout.Button(isValid ? meta.Name : BGLoc.Ed_Field_MetaNull, isValid ? BGStyle.CellButtonLB : BGStyle.CellButtonInvalidLB, options);
					if(!value) return;
					// Navigation gets the click first; the meta picker opens only when navigation
					// did not consume it.
					if (BGEntityNavigation.OnNavigationButtonPressed(meta, BGEntityNavigation.EffectOrigin.Inspector)) return;
					
					var popup = new BGPopupMetaField(meta, null);
					popup.OnSelect = selectedMeta =>
					{
						// Undo is recorded before any id string changes, so one undo step restores
						// meta, field and entity together.
						Undo.RecordObject(batchBinder,BGLoc.Undo_Binder_Generic);
						((BGDBField)field).MetaIdString = selectedMeta == null ? null : selectedMeta.Id.ToString();
						((BGDBField)field).FieldIdString = null;
						((BGDBField)field).EntityIdString = null;
						popup.Dispose();
						// For localization single-value tables the field is preset to the value
						// field, and targets are cleared when the table type can no longer be
						// assigned to the current target type.
						if(selectedMeta!=null && (BGLocalizationEditorUglyHacks.IsLocalizationSingleValue(selectedMeta)) ){
							((BGDBField)field).FieldIdString = 
								BGLoc.MetaField_Value;
							var fieldType = ((BGDBField)field).TargetType;
							if(fieldType!=null && !BGUtil.IsAssignable(BGLocalizationEditorUglyHacks.GetTableType(selectedMeta), fieldType)) ClearTargets(((BGDBField) field));
						}
						// Ends the current GUI pass because the data it was drawing has just
						// changed.
						GUIUtility.ExitGUI();

					};
					Action<BGPopup> window = popup3 => { 
						popup.DrawWindow(popup3);
						};
					BGPopup.Popup(BGLoc.Ed_Field_SelectMeta, 400f, 500f, window);
				}));
			columns.Add(new Column(
				width,
				BGLoc.Ed_Field_Field,
				BGLoc.Tip_Ed_Field_Field,
				(key, field, options) =>
				{
					var meta= ((BGDBField) field).Meta;
					var go = field.TargetGameObject;


					// The field path only makes sense within a meta, so without one an error label
					// is drawn instead.
					if (meta == null)
					{
						GUILayout.Label(BGLoc.Ed_Field_MetaNull, ErrorStyle, options);
					}
					else
					{
						var path = ((BGDBField)field).BindSourceProvider.FieldPath;
						// A null path means no field is chosen yet; otherwise the path names serve
						// as both text and tooltip.
						var isValid = path != null;
						var value2 = GUILayout.Button(isValid ? new GUIContent(path.PathAsNames, path.PathAsNames) : new GUIContent(BGLoc.Ed_Field_Field_Null), isValid ? BGStyle.CellButtonLB : BGStyle.CellButtonInvalidLB, options);
						if (!value2) return;
						ShowFieldPopup(meta, path, (BGDBField)field);
					}
				}));
			columns.Add(new Column(
				width,
				BGLoc.Ed_Field_Value,
				BGLoc.Tip_Ed_Field_Value, (key, field, options) =>
				{
					var fieldBinder = (BGDBField)field;
					var entity = fieldBinder.Entity;
					var meta = fieldBinder.Meta;
					var isMetaValid = meta != null;
					// With no meta, the error label doubles as a drop area. A dropped entity
					// supplies meta and entity ids, and for table objects also the value field.
					if (!isMetaValid)
					{
						GUILayout.Label(BGLoc.Ed_Field_MetaNull, ErrorStyle, options);
						BGEntityDragNDrop.DragArea(GUILayoutUtility.GetLastRect(),
							e =>
							{
								Undo.RecordObject(batchBinder,BGLoc.Undo_Binder_Generic);
								fieldBinder.MetaIdString = e.MetaId.ToString();
								fieldBinder.EntityIdString = e.Id.ToString();
								if (IsTableObject(e.Meta))
								{
									fieldBinder.FieldIdString = BGLoc.MetaField_Value;
								}
								EffectChangeMetaOrEntityOnAddBinder(fieldBinder);
								GUIUtility.ExitGUI();
							});
						return;
					}



					//entity
					var value = BGEntityDragNDrop.Button(
						new BGEntityDragNDrop.BGButtonContext(entity != null ? 
								BGEditorUtility.GetEntityName(entity):
								BGLoc.Ed_Field_Entity_Button_Null, entity != null,
							e =>
							{
								Undo.RecordObject(batchBinder,BGLoc.Undo_Binder_Generic);
								// Dropping an entity from a different meta switches the meta and
								// resets the field, since the old field id belongs to the old
								// meta. The table-object check here also considers the binder's
								// target type.
								if (meta.Id != e.MetaId)
								{
									fieldBinder.MetaIdString = e.MetaId.ToString();
									fieldBinder.FieldIdString = null;
									if (IsTableObject(e.Meta, fieldBinder))
									{
										fieldBinder.FieldIdString = BGLoc.MetaField_Value;
									}
								}
								fieldBinder.EntityIdString = e.Id.ToString();
								EffectChangeMetaOrEntityOnAddBinder(fieldBinder);
							})
						{ style = entity != null ? BGStyle.CellButtonLB : BGStyle.CellButtonInvalidLB, options = options });
					if (!value) return;
					if (BGEntityNavigation.OnNavigationButtonPressed(entity,
						    BGEntityNavigation.EffectOrigin.Inspector)) return;

					// Picking through the meta's manager changes only the entity id; meta and
					// field stay as they are.
					BGMetaManagerA.GetManager(meta.GetType()).ChoseObject(meta, e =>
					{
						Undo.RecordObject(batchBinder,BGLoc.Undo_Binder_Generic);
						fieldBinder.EntityIdString = e.Id.ToString();

						EffectChangeMetaOrEntityOnAddBinder(fieldBinder);
					});
				}));
		}

		/// <summary>
		/// Opens one of two field pickers depending on an editor preference. The convertible
		/// variant is 600 wide, receives the target type, and its selection can carry a conversion
		/// function. The plain variant is 400 wide and always clears the function.
		/// </summary>
		private void ShowFieldPopup(BGMetaEntity meta, BGDBField.FieldPath path, BGDBField fieldBinder)
		{
			if (BGEditorPrefs.ShowFBConvertable)
			{
				var convertablePopup = new BGPopupFieldPathConvertable(meta, fieldBinder.TargetType, path, () => DrawConvertableToggle(meta, path, fieldBinder));
				convertablePopup.OnSelect = selected =>
				{
					Undo.RecordObject(batchBinder,BGLoc.Undo_Binder_Generic);
					// SetField runs before AssignFunction and is handed the new function directly,
					// so its type check does not depend on assignment order.
					SetField(meta, fieldBinder, selected?.Path, selected?.Function);
					fieldBinder.AssignFunction(selected?.Function);
					convertablePopup.Dispose();
					EffectChangeMetaOrEntityOnAddBinder(fieldBinder);
					EditorApplication.RepaintHierarchyWindow();
					GUIUtility.ExitGUI();
				};
				Action<BGPopup> convertableWindow = popup1 =>
				{
					// The window is stored on every draw so DrawConvertableToggle can close it
					// before reopening the other variant.
					popupWindow = popup1;
					convertablePopup.DrawWindow(popup1);
				};
				BGPopup.Popup(BGLoc.Ed_Field_SelectField, 600f, 500f, convertableWindow);
				return;
			}

			var popup = new BGPopupFieldPath(meta, null, path);
			popup.ShowSpecial = () => DrawConvertableToggle(meta, path, fieldBinder);
			popup.OnSelect = selectedField =>
			{
				Undo.RecordObject(batchBinder,BGLoc.Undo_Binder_Generic);
				SetField(meta, fieldBinder, selectedField, null);
				fieldBinder.AssignFunction(null);
				popup.Dispose();
				EffectChangeMetaOrEntityOnAddBinder(fieldBinder);
				EditorApplication.RepaintHierarchyWindow();
				GUIUtility.ExitGUI();

			};
			Action<BGPopup> window = popup2 => 
			{
				popupWindow = popup2;
				popup.DrawWindow(popup2); 
			};
			BGPopup.Popup(BGLoc.Ed_Field_SelectField,400f, 500f, window);
		}

		private void DrawConvertableToggle(BGMetaEntity meta, BGDBField.FieldPath path, BGDBField fieldBinder)
		{
			// Flipping the toggle saves the preference, closes the open picker and reopens the
			// field picker with the same arguments, now in the other mode.
			BGEditorUtility.Toggle(new GUIContent(BGLoc.Ed_Field_ShowConvertable, BGLoc.Tip_Ed_Field_ShowConvertable), BGEditorPrefs.ShowFBConvertable, value =>
			{
				BGEditorPrefs.ShowFBConvertable = value;
				if (popupWindow != null) popupWindow.Close();
				ShowFieldPopup(meta, path, fieldBinder);
			});
		}

		private static bool IsTableObject(BGMetaEntity meta, BGDBField fieldBinder = null)
		{
			// With a target type, the check is whether the meta fits that type; otherwise the meta
			// is checked against its own table type.
			var targetType = fieldBinder != null ? fieldBinder.TargetType : null;
			if (targetType != null) return BGLocalizationEditorUglyHacks.IsAssignableFrom(targetType, meta);
			return BGLocalizationEditorUglyHacks.IsAssignableFrom(BGLocalizationEditorUglyHacks.GetTableType(meta), meta);
		}

		private static void EffectChangeMetaOrEntityOnAddBinder(BGDBField fieldBinder)
		{
			EditorApplication.RepaintHierarchyWindow();

			// Outside play mode only the repaint happens. In play mode, a binder reporting an
			// error is not bound.
			if (!Application.isPlaying) return;
			if (fieldBinder.Error != null) return;

			fieldBinder.Bind();

			// With live update, Bind is also registered as the binder's field listener.
			if (fieldBinder.LiveUpdate)
				fieldBinder.AddFieldsListeners(fieldBinder.Bind);
		}

		private void SetField(BGMetaEntity metaEntity, BGDBField fieldBinder,
			BGDBField.FieldPath field, BGFBFuntion function)
		{
			// The previous field type is read before FieldIdString changes, so the comparison uses
			// the old binding.
			var fieldType = fieldBinder.FieldType;
			fieldBinder.FieldIdString = field?.PathAsIds;
			// Targets are cleared unless the new value type equals the previous one, or the
			// function returns it. E.g. old string, new int, no function: cleared. Old string, new
			// int, function returning string: kept. A null field or no previous type also clears.
			var revreate = true;
			if (field != null)
			{
				// Special paths take their type from the value provider for this meta; ordinary
				// paths take it from the target field.
				var valueType = field.UseSpecial ? field.ValueProvider.GetValueType(metaEntity) : field.TargetField.ValueType;
				if (fieldType != null)
				{
					//no need to recreate target if same exact value type or if function is in place

					if (valueType == fieldType || (function != null && function.ReturnType == fieldType)) revreate = false;
				}
			}

			if (revreate) ClearTargets(fieldBinder);
		}

		protected override void ClearAll(BGDBField item)
		{
			base.ClearAll(item);
			// After the base reset, all three id strings are cleared so the binder points at
			// nothing.
			item.MetaIdString = null;
			item.FieldIdString = null;
			item.EntityIdString = null;
		}

		protected override BGDBField Add()
		{
			var dbField = new BGDBField();
			// The binder list is ensured to exist before the new binder is appended.
			batchBinder.EnsureFieldBinders().Add(dbField);
			return dbField;
		}

		protected override void Delete(BGDBField binder)
		{
			batchBinder.FieldBinders.Remove(binder);
		}
	}
}
