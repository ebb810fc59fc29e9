/*
 * Builds the ordered list of columns for an entity table in the database editor: an id column,
 * then service columns (add, validation, optional popup edit, index), then one column per visible
 * field, then optional reverse-relation columns, and finally delete or paint-mode columns. Each
 * column is wrapped in a BGTableEntitiesColumn bound to the table's meta. Column widths are read
 * from BGSettingsEditor once per build, held in captured locals and written back on resize.
 * Hidden-field lists from the same settings decide which field and reverse-relation columns are
 * skipped. Data-protection paint mode swaps the single delete column for separate row-delete and
 * row-edit columns.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;
// ReSharper disable NotResolvedInText

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGColumnsProvider
	{
		/// <summary>
		/// Source of the meta, context, selection, delta state and renderers that every column
		/// reads or captures.
		/// </summary>
		private readonly BGTableEntities table;

		/// <summary>
		/// Read once in the constructor, so a later change of table.Meta is not seen by this
		/// provider.
		/// </summary>
		private readonly BGMetaEntity metaEntity;
		private readonly BGDataProtectionUI dataProtectionUI;
		/// <summary>
		/// Optional hook that may supply a custom column for a field; null means every field gets a
		/// default column.
		/// </summary>
		private readonly Func<BGField, BGFieldManagerA, BGTableView<BGEntity>.Column> getColumnProvider;

		public BGColumnsProvider(BGTableEntities table, Func<BGField, BGFieldManagerA, BGTableView<BGEntity>.Column> getColumnProvider = null)
		{
			this.table = table;
			this.getColumnProvider = getColumnProvider;
			metaEntity = table.Meta;
			dataProtectionUI = table.DataProtectionUi;
		}

		public List<BGTableEntitiesColumn> GetColumns()
		{
			var list = new List<BGTableEntitiesColumn>();

			// Local captured by the width closures below, so GetWidth returns the latest resized
			// value without re-reading settings; 40 is the fallback width.
			var metaId = BGSettingsEditor.Model.GetColumnWidthId(metaEntity.Id, 40);

			//id
			var id = new IdColumn(table, metaEntity, table.GetIdMenuOptions(), !metaEntity.IsManagingItsOwnEntities)
			{
				Tooltip = () => string.Empty,
				GetWidth = () => metaId,
				SetWidth = width =>
				{
					metaId = width;
					BGSettingsEditor.Model.SetColumnWidthId(metaEntity.Id, width);
				},
				IsGuiEnabled = () => !dataProtectionUI.PaintEnabled,
			};
			// A change made through the id column marks the table data as dirty.
			id.DataChanged += table.MarkDataDirty;

			list.Add(new BGTableEntitiesColumn(metaEntity, id));
				
			//add
			list.Add(new BGTableEntitiesColumn(metaEntity, new BGEntitiesServiceColumn(BGEntitiesServiceColumn.AddColumnId, Warnings.add)
			{
				IsServiceColumn = true,
				GetWidth = () => BGEditorUtility.MinRowHeight,
				Tooltip = () => Warnings.addTip,
				Gui = (entity, context) =>
				{
					// The last argument tells the selection UI whether this is the rightmost
					// column.
					table.EntitySelection.ColumnGui(entity, context, context.ColumnIndex == context.ColumnsCount - 1);
				}
			}));

			//valid
			list.Add(new BGTableEntitiesColumn(metaEntity, new BGEntitiesServiceColumn(BGEntitiesServiceColumn.ValidColumnId, Warnings.valid)
			{
				IsServiceColumn=true,
				GetWidth = () => BGEditorUtility.MinRowHeight,
				IsHidden = () => !BGValidation.On,
				Tooltip = () => Warnings.validVisibilityTip,
				Gui = (entity, context) =>
				{
					// An empty label reserves the cell before the validation state is drawn for
					// the entity.
					GUILayout.Label(Warnings.sp, BGStyle.Cell, context.Options);
					BGValidation.ShowEntityValid(entity.Id);
				}
			}));

			//popup edit
			if (BGEditorPrefs.ShowPopupEditorColumn)
			{
				list.Add(
					new BGTableEntitiesColumn(metaEntity, new BGEntitiesServiceColumn(BGEntitiesServiceColumn.EditColumnId, Warnings.edit)
					{
						IsServiceColumn = true,
						GetWidth = () => BGEditorUtility.MinRowHeight,
						Tooltip = () => Warnings.editTip,
						Gui = (entity, context) =>
						{
							if (GUILayout.Button(Warnings.edit2, context.Last ? BGStyle.CellButton : BGStyle.CellButtonLB, context.Options))
							{
								BGEntityEditWindow.OpenWindow(entity);
							}
						}
					})
				);
			}

			//index
			list.Add(new BGTableEntitiesColumn(metaEntity, new BGEntitiesServiceColumn(BGEntitiesServiceColumn.IndexColumnId, Warnings.index)
			{
				IsServiceColumn = true,
				Tooltip = () => Warnings.indexTip,
				GetWidth = () => Mathf.Max(BGEditorUtility.MinRowHeight, ((metaEntity.CountEntities - 1).ToString() ?? Warnings.sp).Length*10),
				Gui = (entity, context) => GUILayout.Label(entity.Index.ToString() ?? Warnings.sp, context.ColumnIndex == context.ColumnsCount-1 ? BGStyle.Cell : BGStyle.CellLB, context.Options)
			}));

			// Field columns must come after the service columns and before reverse relations and
			// the delete column, since the list order is the display order.
			AddFieldsColumns(list);

			//reverse relations
			if (!BGEditorPrefs.NoBackwardRelationNavigation)
			{
				AssignReverseColumns(list);
			}

			//row delete and edit
			if (dataProtectionUI.PaintEnabled)
			{
				// In paint mode the delete column is followed by a row-edit column; both defer to
				// the data-protection UI.
				list.Add(new BGTableEntitiesColumn(metaEntity, new BGEntitiesServiceColumn(BGEntitiesServiceColumn.DeleteColumnId, Warnings.paint)
				{
					IsServiceColumn=true,
					GetWidth = () => BGEditorUtility.MinRowHeight, 
					Tooltip = () => Warnings.paintEnabledTip,
					Gui = (entity, context) => dataProtectionUI.ProcessRowDelete(entity, context)
				}));
				list.Add(new BGTableEntitiesColumn(metaEntity, new BGEntitiesServiceColumn(BGEntitiesServiceColumn.RowEditColumnId, Warnings.paintDone)
				{
					IsServiceColumn=true,
					GetWidth = () => BGEditorUtility.MinRowHeight,
					Tooltip = () => Warnings.paintDoneTip,
					Gui = (entity, context) => dataProtectionUI.ProcessRowEdit(entity, context)
				}));
			}
			else
			{
			    // Named paint, like the paint-mode delete column, but this one deletes rows or,
			    // with the removed-row delta filter, reverts them.
			    var paintDone = new BGEntitiesServiceColumn(BGEntitiesServiceColumn.DeleteColumnId, Warnings.paint)
                {
                    Tooltip = () => Warnings.deleteTip,
                    IsServiceColumn = true,
                    GetWidth = () => BGEditorUtility.MinRowHeight,
                    IsDisabled = entity => table.deltaOn && dataProtectionUI.IsDeleteDisabled(entity.MetaId, entity.Id),
                    Gui = (entity, context) =>
                    {
	                    // With the removed-row filter, GUI is forced on so the revert button can
	                    // be clicked even when the row is drawn disabled.
	                    if (table.rowRemovedDeltaFilter) GUI.enabled = true;
	                    if (!GUILayout.Button(Warnings.sp, table.rowRemovedDeltaFilter ? BGStyle.ButtonRevert : BGStyle.ButtonDelete, context.Options)) return;
	                    // The confirmation dialog is skipped only when the delete warning is
	                    // turned off in editor prefs.
	                    if (BGEditorPrefs.DisableDeleteWarning) table.RemoveRow(entity);
	                    else
	                    {
		                    var entityName = BGEditorUtility.GetEntityName(entity);
		                    // The entity name is placed in the message only when it is non-empty.
		                    BGEditorUtility.Confirm(Warnings.deleteConfirm + (string.IsNullOrEmpty(entityName) ? Warnings.sp : Warnings.deleteConfirmName + entityName + Warnings.deleteConfirmNameEnd) + Warnings.deleteConfirmEnd,
			                    () => table.RemoveRow(entity));
	                    }
	                    if (table.rowRemovedDeltaFilter) GUI.enabled = false;
                    }
                };

                list.Add(new BGTableEntitiesColumn(metaEntity, paintDone));
            }

			return list;
		}

		public void AddFieldsColumns(List<BGTableEntitiesColumn> columns)
		{
			// Null means no hidden fields are stored for this meta, and the null-conditional check
			// then keeps every field.
			var hidden = BGSettingsEditor.Model.GetHiddenFieldsList(metaEntity.Id);

			//other columns - based on fields
			metaEntity.ForEachField(field =>
			{
				if (hidden?.Contains(field.Id.ToString()) == true) return;

				// When the meta has no name, its name field gets no column.
				if (metaEntity.EmptyName && field is BGFieldEntityNameContract)
					return;
					

				// Fields with no registered manager for their type cannot be drawn, so they are
				// logged and skipped.
				var fieldManager = BGFieldManagerA.GetManager(field.GetType(), true);
				if (fieldManager == null)
				{
					Debug.Log(BGUtil.Format(Warnings.columnIgnored, field.GetType(), field.Name));
					return;
				}

				var withButtonI = fieldManager as BGFieldManagerWithButtonI;
				if (withButtonI != null )
				{
					// Managers that draw a button get a text provider chosen for this field.
					withButtonI.ButtonTextProvider = BGButtonTextProviderFactory.GetButtonTextProvider(field);
				}

				//create column
				var fieldColumn = GetColumn(field, fieldManager);

				//save\restore width, pass fieldColumn.SetWidth=null if you do not want to create resizable columns
				AssignColumnWidthHandlers(fieldColumn, metaEntity, field.Id);

				//wrap into a column provider
				columns.Add(new BGTableEntitiesColumn(metaEntity, fieldColumn));
			});
		}

		private void AssignReverseColumns(List<BGTableEntitiesColumn> columns)
		{
			var hidden = BGSettingsEditor.Model.GetHiddenFieldsList(metaEntity.Id);
			// Reverse relations are filtered by their own column id, not by field id; a null
			// hidden list keeps all of them.
			foreach (var field in BGReverseRelationColumn.GetReverseRelations(metaEntity, field => hidden == null || !hidden.Contains(BGReverseRelationColumn.GetColumnId(field))))
			{
				columns.Add(new BGTableEntitiesColumn(metaEntity, new BGReverseRelationColumn(metaEntity, field, table.Context, table.rowHighLighter)));
			}
		}

		private BGTableView<BGEntity>.Column GetColumn(BGField field, BGFieldManagerA fieldManager)
		{
			// A non-null column from the custom provider is used as is, without the row
			// highlighter set below.
			var separateColumn = getColumnProvider?.Invoke(field, fieldManager);
			if (separateColumn != null) return separateColumn;

			BGColumnField fieldColumn;
			// In delta mode, table state is passed as lambdas so the column reads current filter,
			// added-row and entity values at draw time.
			if (table.deltaOn) fieldColumn = new BGColumnDelta(table.Context, field, fieldManager, table.EntitySelection, 
				dataProtectionUI, table.ShortCutsController, table.KeyboardNavigationProvider,
				() => table.rowRemovedDeltaFilter, () => table.rowAdded,
				table.iSavedMeta?.GetField(field.Id, false), () => table.iEntity);
			else fieldColumn = new BGColumnField(table.Context, field, fieldManager, table.EntitySelection, dataProtectionUI, table.ShortCutsController, table.KeyboardNavigationProvider, table.CustomCellRenderer);
			fieldColumn.rowHighLighter = table.rowHighLighter;
			return fieldColumn;
		}

		public static void AssignColumnWidthHandlers(BGTableView<BGEntity>.Column fieldColumn, BGMetaEntity meta, BGId fieldId)
		{
			// The saved width defaults to 100; the captured local keeps GetWidth current after
			// each resize.
			var width = BGSettingsEditor.Model.GetColumnWidth(meta.Id, fieldId, 100);
			fieldColumn.GetWidth = () => width;
			fieldColumn.SetWidth = value =>
			{
				width = value;
				BGSettingsEditor.Model.SetColumnWidth(meta.Id, fieldId, value);
			};
		}

		private partial class IdColumn : BGColumnEntityIdWithMenu, BGEntitiesColumnI
		{
			private readonly string columnId;

			public string ColumnId => columnId;
		}
	}
}
