/*
 * Draws the batch toolbar for an entities table. It has an add button and a tools menu offering
 * batch add, range delete, update, copy and sort, along with registered menu items and every
 * discovered BGEntityTool. After these come the table settings, a not-valid-only toggle, a filter
 * toggle and shortcuts. Buttons that change data are disabled according to the meta, the table and
 * its data-protection state, and the folded state is persisted in the editor settings.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGTableEntitiesBatchToolbar : BGTableEntitiesToolbarA
	{
		private readonly GUIContent content = new GUIContent(BGStyle.UnicodeMenu, BGTableEntities.TooltipTools);
		private readonly GUIContent addContent;
		private readonly BGDataProtectionUI dataProtection;

		public BGTableEntitiesBatchToolbar(BGTableEntities table) : base(table, BGSettingsEditor.Model.TBBatchFolded)
		{
			// A meta that manages its own entities gets a tooltip explaining why adding is
			// disabled.
			addContent = new GUIContent(BGStyle.UnicodeMenu, Meta.IsManagingItsOwnEntities ? BGTableEntities.TooltipAddDisabledBatchSqlTable : BGTableEntities.TooltipAddBatch);
			dataProtection = table.DataProtectionUi;
		}

		/// <summary>
		/// Built once and cached statically: one instance per subtype, created through its
		/// parameterless constructor, with types that fail to instantiate skipped. These instances
		/// only serve as menu entries, since Open builds a fresh instance per use.
		/// </summary>
		private static List<BGEntityTool> Tools
		{
			get
			{
				if (tools != null) return tools;
				tools = new List<BGEntityTool>();
				var list = BGUtil.GetAllSubTypes(typeof(BGEntityTool));
				foreach (var type in list)
				{
					try
					{
						if (!(Activator.CreateInstance(type) is BGEntityTool instance)) continue;
						tools.Add(instance);
					}
					catch
					{
						//don't worry
					}
				}

				return tools;
			}
		}

		private static List<BGEntityTool> tools;

		protected override void MyGui()
		{
			// Adding is blocked when the meta manages its own entities, data protection forbids
			// adding for this meta, or the table disables adding.
			using (BGUsingEditor.DisableGUI(Meta.IsManagingItsOwnEntities || dataProtection.IsAddDisabled(Meta.Id) || table.AddingDisabled))
			{
				if (GUILayout.Button(Meta.IsManagingItsOwnEntities ? new GUIContent(BGStyle.UnicodeAdd, BGTableEntities.TooltipAddDisabledBatchSqlTable) : addContent, BGStyle.ButtonAdd))
				{
					BGEditorUtility.CatchException(() => { AddEntity(); });
				}
			}

			using (BGUsingEditor.DisableGUI(dataProtection.PaintEnabled))
			{
				if (GUILayout.Button(content, BGStyle.Tools, BGEditorUtility.OptionsToolBarButton))
				{
					// Captured at click time because the menu callbacks run later; the popups open
					// at this position.
					var mousePos = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);

					//show context menu 
					var menu = new GenericMenu();

					if (table.BatchNotAllowed || (table.deltaOn && dataProtection.IsAddDisabled(Meta.Id)))
						menu.AddDisabledItem(new GUIContent(BGTableEntities.CaptionMenuAdd));
					else
						menu.AddItem(new GUIContent(BGTableEntities.CaptionMenuAdd), false, () =>
							{
								// By default one entity is added at the end: pos equal to the
								// current count means no move is needed.
								var count = 1;
								var pos = Meta.CountEntities;
								var copy = false;
								BGPopup.Popup(BGTableEntities.CaptionMenuAdd, 300, 105, popup =>
									{
										count = EditorGUILayout.IntField(BGTableEntities.CaptionMenuAddCount, count, BGStyle.Editor_textField);
										pos = EditorGUILayout.IntField(BGTableEntities.CaptionMenuAddPosition + (Meta.CountEntities > 0 ? BGTableEntities.CaptionMenuAddPositionFromTo + Meta.CountEntities : "") + BGTableEntities.CaptionMenuAddPositionRules, pos, BGStyle.Editor_textField);
										using (BGUsingEditor.DisableGUI(Meta.EmptyName))
										{
											copy = EditorGUILayout.Toggle(BGTableEntities.CaptionMenuAddAutomatically, copy, BGStyle.Editor_toggle);
										}

										if (BGEditorUtility.Button(BGTableEntities.CaptionButtonAdd, 100))
										{
											popup.CloseIf(count < 1, BGTableEntities.ErrorMenuAddCountNotValid, count);
											popup.CloseIf(pos < 0 || pos > Meta.CountEntities, BGTableEntities.ErrorMenuAddPositionNotValid, pos);
											// New entities are taken to start at the old count.
											// Example: with 10 rows, count 3 and pos 2, rows 10 to
											// 12 are created and MoveEntities shifts those three
											// to index 2.
											var index = Meta.CountEntities;
											for (var i = 0; i < count; i++)
											{
												var newEntity = table.NewEntity();
												if (copy)
												{
													newEntity.Name = BGEditorUtility.GenerateEntityName(Meta);
												}
											}

											if (pos != index) Meta.MoveEntities(index, pos, count);
											popup.Close();
											table.MarkDataDirty();
										}
									}, null, () => mousePos
								);
							}
						);

					if (table.BatchNotAllowed)
						menu.AddDisabledItem(new GUIContent(BGTableEntities.CaptionMenuClear));
					else
						menu.AddItem(new GUIContent(BGTableEntities.CaptionMenuClear), false, () =>
							{
								var from = 0;
								var to = 0;
								BGPopup.Popup(BGTableEntities.CaptionMenuClear, 300, 105, popup =>
									{
										from = EditorGUILayout.IntField(BGTableEntities.CaptionMenuClearFrom + (Meta.CountEntities > 1 ? BGTableEntities.CaptionMenuAddPositionFromTo + (Meta.CountEntities - 1) : "") + BGTableEntities.CaptionMenuAddPositionRules, from, BGStyle.Editor_textField);
										to = EditorGUILayout.IntField(BGTableEntities.CaptionMenuClearTo + (Meta.CountEntities > 1 ? BGTableEntities.CaptionMenuAddPositionFromTo + (Meta.CountEntities - 1) : "") + BGTableEntities.CaptionMenuAddPositionRules, to, BGStyle.Editor_textField);
										if (BGEditorUtility.Button(BGTableEntities.CaptionButtonDelete, 100))
										{
											// Both from and to must be existing row indexes (0 to
											// CountEntities-1), and from must not exceed to; from
											// equal to to is accepted.
											popup.CloseIf(from < 0, BGTableEntities.ErrorMenuClearFrom, from);
											popup.CloseIf(from >= Meta.CountEntities, BGTableEntities.ErrorMenuClearFromNotValid, from, Meta.CountEntities);
											popup.CloseIf(to < 0, BGTableEntities.ErrorMenuClearTo, to);
											popup.CloseIf(to >= Meta.CountEntities, BGTableEntities.ErrorMenuClearToNotValid, to, Meta.CountEntities);
											popup.CloseIf(from > to, BGTableEntities.ErrorMenuClearFromTo);

											// Rows are gathered into a set and deleted in one
											// call, after which the selection and filter are
											// refreshed.
											var entities = new HashSet<BGEntity>();
											table.GetRowsForBatchDelete(from, to, entities);
											Meta.DeleteEntities(entities);

											table.EntitySelection.Update();
											popup.Close();
											table.MarkDataDirty();
											table.MarkFilterDirty();
										}
									}, null, () => mousePos
								);
							}
						);

					if (table.BatchNotAllowed)
						menu.AddDisabledItem(new GUIContent(BGTableEntities.CaptionMenuUpdate));
					else
						menu.AddItem(new GUIContent(BGTableEntities.CaptionMenuUpdate), false, BGBatchUpdateWindow.OpenBatchUpdateWindow);
					if (table.BatchNotAllowed)
						menu.AddDisabledItem(new GUIContent(BGTableEntities.CaptionMenuCopy));
					else
						menu.AddItem(new GUIContent(BGTableEntities.CaptionMenuCopy), false, BGBatchCopyWindow.OpenBatchCopyWindow);
					// Sort stays enabled even when batch operations are not allowed.
					menu.AddItem(new GUIContent(BGTableEntities.CaptionMenuSort), false, BGSortRowsWindow.OpenSortRowsWindow);

					BGEditorUtility.AddMenuItems<BGMenuItemMeta, BGMetaEntity>(menu, true, Meta);

					//now add tools
					menu.AddSeparator(BGTableEntities.TooltipTools);
					// Each tool decides per meta whether it is enabled; the shared instance only
					// supplies the title, description and Open.
					foreach (var tool in Tools)
					{
						if (tool.IsEnabled(Meta))
							menu.AddItem(new GUIContent(tool.Title, tool.Description), false, _ => { tool.Open(table.EntitySelection, Meta, table.Owner, mousePos); }, null);
						else
							menu.AddDisabledItem(new GUIContent(tool.Title));
					}

					menu.ShowAsContext();
				}
			}

			using (BGUsingEditor.DisableGUI(table.SettingsNotAllowed)) table.SettingsGui.Gui();

			// The validation toggle below is disabled while validation is off, so a leftover
			// only-not-valid flag is cleared here instead of staying stuck on.
			if (!BGValidation.On && table.OnlyNotValid)
			{
				table.OnlyNotValid = false;
				table.MarkDataDirty();
			}

			using (BGUsingEditor.DisableGUI(!BGValidation.On))
			{
				if (GUILayout.Button(new GUIContent(BGStyle.UnicodeWarning, BGValidation.On ? BGTableEntities.TooltipNotValidOnly : BGTableEntities.TooltipValidationDisabled), table.OnlyNotValid ? BGStyle.NotValidOnlyOn : BGStyle.NotValidOnly, BGEditorUtility.OptionsToolBarButton))
				{
					table.OnlyNotValid = !table.OnlyNotValid;
					table.MarkDataDirty();
				}
			}

			if (GUILayout.Button(new GUIContent(BGStyle.UnicodeSearch, BGTableEntities.TooltipFilter), table.FilterEnabled ? BGStyle.FilterOn : BGStyle.Filter, BGEditorUtility.OptionsToolBarButton))
			{
				table.FilterEnabled = !table.FilterEnabled;
				// The filter state is also saved per meta id in the editor settings.
				BGSettingsEditor.Model.SetFilterEnabled(Meta.Id, table.FilterEnabled);
				table.EntityFilter.MarkDataDirty();
				table.MarkDataDirty();
			}

			using (BGUsingEditor.DisableGUI(dataProtection.PaintEnabled))
			{
				table.ShortCutsController?.Gui();
			}
		}

		protected override void SetFolded(bool value)
		{
			BGSettingsEditor.Model.TBBatchFolded = value;
			BGSettingsEditor.FireChange();
		}

		private void AddEntity()
		{
			table.AddEntity();
			table.AfterAdding();
		}
	}
}
