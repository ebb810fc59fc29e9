/*
 * Implements an editor window that converts one or more fields of a meta to another field type.
 * OpenChangeFieldTypeWindow checks every field, then fills the single shared window instance. Gui
 * lets the user pick a type in a popup, shows the type's add-handler settings if it has one, and
 * then calls ChangeFieldType for each field. ChangeFieldType builds the new field in a throwaway
 * repo, copies the values as strings, deletes the old field and puts a clone with the old Id back
 * at the old position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>Allows to change a field type </summary>
	public class BGChangeFieldTypeWindow : EditorWindow
	{
		//currently edited
		private List<BGField> fields;

		//new type
		private BGNewFieldManager.FieldDescription newFieldType;

		//new type manager
		private BGFieldManagerA manager;

		//new type add handler - if any
		private BGFieldManagerA.AddHandler addHandler;


		private static BGChangeFieldTypeWindow instance;

		public static void OpenChangeFieldTypeWindow(List<BGField> fields)
		{
			foreach (var field in fields)
			{
				// One unsupported field stops the whole batch and the window does not open.
				if (BGEditorUtility.ShowInfo(!IsFieldSupported(field),
					va.apa.cP() + field.Name + va.apa.cp()))
				{
					return;
				}
			}

			instance = GetWindow<BGChangeFieldTypeWindow>();
			instance.titleContent = new GUIContent(va.apa.cQ());
			//
			instance.fields = fields;
			// The previous selection is cleared so a reopened window starts with no type chosen.
			instance.newFieldType = null;
			instance.manager = null;
			instance.addHandler = null;
			BGNewFieldManager.ResetFilter();

			instance.Show();
		}

		private void OnGUI()
		{
			// The window can outlive its fields, so if any of them was deleted, or its meta was,
			// only a notice is drawn.
			if (fields.Any(field => field == null ||
			                        field.IsDeleted ||
			                        field.Meta.IsDeleted))
			{
				BGEditorUtility.UniformStyle(() => //layout
				{
					GUILayout.Label(va.apa.ia(), BGStyle.Attention);
				});
				return;
			}

			BGEditorUtility.WindowLayout(va.apa.cq(), Gui);
		}

		private void Gui()
		{

			//value
			if (fields.Count == 1)
			{
				var field = fields[0];
				GUILayout.Label(va.apa.cR() + field.FullName, BGStyle.Editor_label);
				GUILayout.Label(va.apa.cr() + field.DisplayName, BGStyle.Editor_label);

			}
			else
			{
				var names = va.apa.K();
				foreach (var field in fields)
				{
					// A separator goes in before every name except the first one appended.
					if (names.Length > 0)
					{
						names += va.apa.cS();
					}

					names += field.Name;
				}

				GUILayout.Label(va.apa.cs() + names, BGStyle.Editor_label);
			}

			//new field type
			BGEditorUtility.Horizontal(() =>
			{
				//labels etc
				GUILayout.Label(va.apa.cV(), BGStyle.Editor_label);
				GUILayout.FlexibleSpace();


				var buttonTitle = newFieldType == null ? va.apa.cv() : newFieldType.Name;
				
				//new field type button
				if (BGEditorUtility.Button(buttonTitle, newFieldType == null ? 100 : (int) BGStyle.Button.CalcSize(new GUIContent(buttonTitle)).x))
				{
					// Locale and nested field types are left out, matching the field kinds
					// IsFieldSupported rejects.
					var folders = BGNewFieldManager.GetFieldDescriptors(type => !BGLocalizationUglyHacks.IsLocaleField(type) && type != typeof(BGFieldNested));
					// Preselects, in the popup, the type of the first field when nothing has been
					// chosen yet.
					var currentField = GetCurrentField(folders);
					BGNewFieldManager.CurrentField = null;

					BGPopup.Popup(va.apa.cL(), 800, 600, popup =>
					{
						GUILayout.Label(va.apa.kg(), BGStyle.TableBack);
						for (var i = 0; i < folders.Count; i++)
						{
							BGNewFieldManager.ShowFolder(folders[i], 200, newFieldType == null ? currentField : newFieldType, description =>
							{
								newFieldType = description;
								manager = BGFieldManagerA.GetManager(newFieldType.FieldType, false);
								// The add handler may be null, and in that case the field is built
								// directly with BGUtil.Create.
								addHandler = manager.GetAddHandler();
								popup.Close();
								instance.Repaint();
							});
						}
					});
				}



				using (BGUsingEditor.DisableGUI(newFieldType == null))
				{
					if (GUILayout.Button((fields.Count == 1 ? va.apa.cq() : va.apa.cW()), BGStyle.Button, GUILayout.Width(120)))
					{
						try
						{
							//try to change field type
							foreach (var field in fields)
							{
								ChangeFieldType(field, m =>
								{
									BGField result;
									if (addHandler != null)
									{
										// An add handler registers the field on the temporary meta
										// itself, so the new field is looked up again by the old
										// name.
										addHandler.AddField(m, field.Name, newFieldType.FieldType);
										result = m.GetField(field.Name);
									}
									else
									{
										result = BGUtil.Create<BGField>(newFieldType.FieldType, false, m, field.Name);
									}
									return result;
								});
							}
						}
						catch (Exception ex)
						{
							// Unity's ExitGUIException is rethrown because it aborts a GUI pass
							// and must not be reported as an error.
							if (ex is ExitGUIException)
							{
								throw;
							}
							// Fields converted before the failure stay converted, and the window
							// stays open.
							BGEditorUtility.ShowInfo(va.apa.cw() + ex.Message);
							return;
						}

						//all done
						instance.Close();
					}
				}
			});

			if (addHandler != null)
			{
				BGEditorUtility.Horizontal(() =>
				{
					GUILayout.Label(va.apa.kG(), BGStyle.TableName);
					GUILayout.FlexibleSpace();
				});
				// The add-handler settings are shown against the first field's meta only.
				BGEditorUtility.Vertical(BGStyle.TableBack, () => { addHandler.OnGui(fields[0].Meta, newFieldType.FieldType); });
			}

			//help
			BGEditorUtility.HelpBox(va.apa.cT() + Environment.NewLine +
				va.apa.ct(), MessageType.Warning);
		}



		/// <summary>
		/// How it works : we create a field of new type, copy all enties and remove old field
		/// </summary>
		public static void ChangeFieldType(BGField field, Func<BGMetaEntity, BGField> createFunc)
		{
			// The temporary repo and meta only hold the new field while values are copied into it.
			var repo = new BGRepo();

			var meta = new BGMetaRow(repo, va.apa.cU());
			var newField = createFunc(meta);

			//copy values
			field.Meta.ForEachEntity(entity =>
			{
				// Each temporary entity reuses the original entity's Id, so the copied values stay
				// tied to the same entities.
				meta.NewEntity(entity.Id);
				try
				{
					var s = field.ToString(entity.Index);
					// A value that fails to parse as the new type is skipped, and the other
					// entities still copy.
					newField.FromString(entity.Index, s);
				}
				catch
				{
					//ignore
				}
			});

			//store old data
			var oldIndex = field.Index;
			var oldMeta = field.Meta;
			//change type
			field.Delete();
			// Gives the new field the old field's Id through BGPrivate.
			BGPrivate.SetField<BGId>(newField, va.apa.cu(), field.Id);

			field = newField;
			field.CloneTo(oldMeta);
			// CloneTo appends the field at the end, so it is moved back by adjacent swaps: with
			// five fields and the old index 1, swaps at 4, 3 and 2 bring it to index 1.
			for (var i = oldMeta.CountFields - 1; i > oldIndex; i--)
			{
				oldMeta.SwapFields(i, i - 1);
			}
		}

		private BGNewFieldManager.FieldDescription GetCurrentField(List<BGNewFieldManager.FolderWithFieldsDescription> folders)
		{
			// Matches the exact runtime type of the first field and returns null if no folder
			// lists it.
			return folders.SelectMany(folder => folder.Fields.Where(fieldDescription => fields[0].GetType() == fieldDescription.FieldType)).FirstOrDefault();

		}


		public static bool IsFieldSupported(BGField field)
		{
			if (field is BGFieldEntityNameContract ||
			    field is BGFieldNested ||
			    field.System ||
			    !string.IsNullOrEmpty(field.Addon)) return false;

			if (BGLocalizationUglyHacks.IsLocaleField(field)) return false;

			var nestedMeta = field.Meta as BGMetaNestedContract;
			// In a nested meta, the field holding the relation to the owner cannot be converted.
			return nestedMeta == null || field.Id != nestedMeta.OwnerRelationId;
		}
	}
}
