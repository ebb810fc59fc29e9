/*
 * Lets the user pick up to MaxPinnedColumns columns of one meta and set their order, storing the
 * choice in BGSettingsEditor.Model as a list of column id strings keyed by the meta id. Gui places
 * two table views side by side: PinnedColumns on the left lists the stored ids in stored order,
 * and AllColumns on the right lists the columns that are not pinned. Neither view caches the
 * stored list; each reads it again when it draws or handles a click. Every button reads the list,
 * changes it, writes it back, fires OnChange and then ends the current GUI pass. PinnedColumns
 * builds its rows from AllColumns.Unpinned, so the two views share one list instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGPinnedColumnFilter
    {
        /// <summary>
        /// The Pin button is disabled once the stored list holds this many ids, so the list never
        /// grows past it from this view.
        /// </summary>
        public const int MaxPinnedColumns = 8;
        private AllColumns allColumns;
        private PinnedColumns pinnedColumns;
        private readonly BGMetaEntity meta;

        public Action OnChange { get; set; }

        /// <summary>
        /// Reports whether any column is pinned; an empty or missing stored list counts as off, and
        /// the settings tabs use this for their ON/OFF label.
        /// </summary>
        public bool On => !BGUtil.IsEmpty(BGSettingsEditor.Model.GetPinnedColumns(meta.Id));

        public BGPinnedColumnFilter(BGMetaEntity meta)
        {
            this.meta = meta;

            BGHiddenFieldsFilter.Flush(meta, BGSettingsEditor.Model.GetPinnedColumns(meta.Id), true);
        }

        public void Gui()
        {
            BGEditorUtility.HelpBox(BGEditorI18n.BGPinnedColumnFilter_Description, MessageType.Info);

            // AllColumns must be created before PinnedColumns is drawn, because
            // PinnedColumns.GetValues reads parent.allColumns to resolve ids into rows.
            BGEditorUtility.Assign(ref allColumns, () =>
                new AllColumns(this) {HeightProvider = () => 500});

            BGEditorUtility.Assign(ref pinnedColumns, () => new PinnedColumns(this));

            BGEditorUtility.Horizontal(() =>
            {
                BGEditorUtility.Vertical(() => { pinnedColumns.Gui(); });
                BGEditorUtility.Vertical(() => { allColumns.Gui(); });
                GUILayout.FlexibleSpace();
            });
        }
        
        private class PinnedColumns : BGTableView<BGEntityColumnReference>
        {
            
            private readonly BGPinnedColumnFilter parent;
            private readonly BGMetaEntity meta;

            private readonly List<BGEntityColumnReference> columns;

            public PinnedColumns(BGPinnedColumnFilter parent)
            {
                this.parent = parent;
                meta = parent.meta;

                columns = new List<BGEntityColumnReference>();

                // Four table columns: name, move up, move down and remove; the three button
                // columns act on the stored id list by position.
                var values = new List<BGColumnAspect<BGEntityColumnReference>>
                {
                    new BGColumnAspect<BGEntityColumnReference>(BGEditorI18n.BGPinnedColumnFilter_ColumnName,
                        f => f.Name,
                        () => 160),
                    new BGColumnAspect<BGEntityColumnReference>("",
                        buttonProvider:
                        () => BGStyle.ButtonMoveUp, buttonToolTipProvider: f => BGEditorI18n.BGPinnedColumnFilter_MoveUp,
                        minWidthProvider: () => BGEditorUtility.MinRowHeight, onLeftClick: f =>
                        {
                            // The list is read again on each click instead of being kept, so edits
                            // made elsewhere in the same session are respected.
                            var pinned = BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id);
                            var index = pinned.FindIndex(a => a == f.ColumnId.ToString());
                            // Index 0 (already first) and -1 (id no longer stored) both leave the
                            // list unchanged.
                            if (index > 0)
                            {
                                Swap(pinned, index, index - 1);
                                BGSettingsEditor.Model.SetPinnedColumns(parent.meta.Id, pinned);
                                parent.OnChange?.Invoke();
                                // GUIUtility.ExitGUI throws to stop this pass, so the rest of the
                                // table is not drawn from rows built before the list changed.
                                GUIUtility.ExitGUI();
                            }
                        }, disableCheck: f =>
                        {
                            var pinned = BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id);

                            //no pinned columns
                            if (pinned == null || pinned.Count == 0)
                            {
                                return true;
                            }

                            // The button is greyed out for the column already at the top, and for
                            // every row when nothing is pinned.
                            return pinned[0] == f.ColumnId.ToString();
                        }),
                    new BGColumnAspect<BGEntityColumnReference>("",
                        buttonProvider:
                        () => BGStyle.ButtonMoveDown,
                        buttonToolTipProvider:
                        f => BGEditorI18n.BGPinnedColumnFilter_MoveDown, minWidthProvider: () =>
                            BGEditorUtility.MinRowHeight, onLeftClick: f =>
                        {
                            var pinned = BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id);
                            var index = pinned.FindIndex(a => a == f.ColumnId.ToString());
                            // With ids [A,B,C], moving B gives index 1 < 2 and swaps to [A,C,B];
                            // moving C gives index 2, which is not < 2, so nothing happens.
                            if (index != -1 && index < pinned.Count - 1)
                            {
                                Swap(pinned, index, index + 1);
                                BGSettingsEditor.Model.SetPinnedColumns(parent.meta.Id, pinned);
                                parent.OnChange?.Invoke();
                                GUIUtility.ExitGUI();
                            }
                        }, disableCheck: f =>
                        {
                            var pinned = BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id);

                            //no pinned columns
                            if (pinned == null || pinned.Count == 0)
                            {
                                return true;
                            }

                            // Greys out the button on the last pinned column, mirroring the
                            // first-column check of move up.
                            return pinned[pinned.Count-1] == f.ColumnId.ToString();
                        }),

                    new BGColumnAspect<BGEntityColumnReference>("",
                        buttonProvider:
                        () => BGStyle.ButtonDelete,
                        buttonToolTipProvider:
                        f => BGEditorI18n.BGPinnedColumnFilter_Remove, minWidthProvider: () =>
                            BGEditorUtility.MinRowHeight, onLeftClick: f =>
                        {
                            var pinned = BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id);
                            // RemoveAll drops every copy of the id, so a duplicated entry is
                            // cleared in one click.
                            pinned.RemoveAll(a => a == f.ColumnId.ToString());
                            BGSettingsEditor.Model.SetPinnedColumns(parent.meta.Id, pinned);
                            parent.OnChange?.Invoke();
                            GUIUtility.ExitGUI();
                        }),
                };

                Initialize(values, columns);
            }

            override protected List<BGEntityColumnReference> GetValues()
            {
                // Passing an empty list makes Unpinned return every column, which serves as a
                // lookup table; the result is AllColumns' own list, refilled on its next
                // GetValues.
                var all = parent.allColumns.Unpinned(new List<string>());
                columns.Clear();
                // Rows follow the stored id order, not the table order; a stored id that matches
                // no current column produces no row.
                foreach (var id in BGSettingsEditor.Model.GetPinnedColumns(meta.Id) ?? new List<string>()) columns.AddRange(all.Where(c => c.ColumnId == id));
                return columns;
            }

            /// <summary>
            /// Exchanges the two entries in place; the callers check beforehand that both indices
            /// are in range.
            /// </summary>
            private void Swap<T>(List<T> pinned, int columnToRemove, int i )
            {
                var value = pinned[columnToRemove];
                pinned[columnToRemove] = pinned[i];
                pinned[i] = value;
            }
        }

        /// <summary>
        /// Right-hand table listing the columns still available to pin, each with a Pin button.
        /// </summary>
        private class AllColumns : BGTableView<BGEntityColumnReference>
        {
            private readonly BGPinnedColumnFilter parent;
            private readonly List<BGEntityColumnReference> columns;
            private readonly BGMetaEntity meta;
            private BGObjectWithNameI id;

            public AllColumns(BGPinnedColumnFilter parent)
            {
                this.parent = parent;
                meta = parent.meta;
                columns = new List<BGEntityColumnReference>();

                var values = new List<BGColumnAspect<BGEntityColumnReference>>
                {
                    new BGColumnAspect<BGEntityColumnReference>(BGEditorI18n.BGPinnedColumnFilter_ColumnName,
                        f => f.Name,
                        () => 160),
                    new BGColumnAspect<BGEntityColumnReference>("",
                        buttonProvider:
                        () => BGStyle.ButtonAdd, buttonToolTipProvider: f => BGEditorI18n.BGPinnedColumnFilter_Pin,
                        minWidthProvider: () => BGEditorUtility.MinRowHeight, onLeftClick: f =>
                        {
                            // A missing list is replaced by a new one so the first pin can be
                            // stored; the button's disableCheck counts a missing list as zero
                            // pins.
                            var pinned = BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id) ??
                                         new List<string>();
                            // No duplicate check is needed here because Unpinned leaves pinned
                            // columns out of this table.
                            pinned.Add(f.ColumnId.ToString());
                            BGSettingsEditor.Model.SetPinnedColumns(parent.meta.Id, pinned);
                            parent.OnChange?.Invoke();
                            GUIUtility.ExitGUI();
                        }, disableCheck:
                        f => (BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id)?.Count ?? 0) >=
                             MaxPinnedColumns),
                };

                Initialize(values, columns);
            }

            protected bool IsPinned(List<string> pinnedColumns, BGId id)
            {
                return IsPinned(pinnedColumns, id.ToString());
            }

            /// <summary>
            /// A null list means nothing is pinned: the null-conditional yields null, and null ==
            /// true is false.
            /// </summary>
            protected bool IsPinned(List<string> pinnedColumns, string id)
            {
                return pinnedColumns?.Contains(id) == true;
            }

            override protected List<BGEntityColumnReference> GetValues()
            {
                // Shows only the columns that are not pinned, so a column is pinned at most once
                // through this view.
                return Unpinned(BGSettingsEditor.Model.GetPinnedColumns(parent.meta.Id) ?? new List<string>());
            }

            /// <summary>
            /// Fills and returns this table's single reused list, so a caller must use the result
            /// before the next call: service columns Id, Name, Row, Column and Component, then the
            /// meta's fields, then reverse relations, then the extracted-columns entry, each
            /// skipped if its id is pinned.
            /// </summary>
            internal List<BGEntityColumnReference> Unpinned(List<string> pinnedColumns)
            {
                columns.Clear();

                if (!IsPinned(pinnedColumns, BGEntitiesServiceColumn.Id))
                {
                    columns.Add(new BGEntityColumnReference(BGEntitiesServiceColumn.Id,
                        BGEditorI18n.BGEntitiesServiceColumns_Id));
                }

                if (!IsPinned(pinnedColumns, BGEntitiesServiceColumn.Name))
                {
                    columns.Add(new BGEntityColumnReference(BGEntitiesServiceColumn.Name,
                        BGEditorI18n.BGEntitiesServiceColumns_Name));
                }

                if (!IsPinned(pinnedColumns, BGEntitiesServiceColumn.Row))
                {
                    columns.Add(new BGEntityColumnReference(BGEntitiesServiceColumn.Row,
                        BGEditorI18n.BGEntitiesServiceColumns_Row));
                }

                if (!IsPinned(pinnedColumns, BGEntitiesServiceColumn.Column))
                {
                    columns.Add(new BGEntityColumnReference(BGEntitiesServiceColumn.Column,
                        BGEditorI18n.BGEntitiesServiceColumns_Column));
                }

                if (!IsPinned(pinnedColumns, BGEntitiesServiceColumn.Component))
                {
                    columns.Add(new BGEntityColumnReference(BGEntitiesServiceColumn.Component,
                        BGEditorI18n.BGEntitiesServiceColumns_Component));
                }



                // ForEachField takes the action first and the filter second; only fields whose id
                // is not pinned are added.
                meta.ForEachField(f =>
                {
                    columns.Add(new BGEntityColumnReference(f));
                }, f => !IsPinned(pinnedColumns, f.Id));


                // Reverse relations are filtered by their derived column id, the same id that is
                // stored when one of them is pinned.
                foreach (var field in BGReverseRelationColumn.GetReverseRelations(meta,
                    f => !IsPinned(pinnedColumns, BGReverseRelationColumn.GetColumnId(f))))
                {
                    columns.Add(new BGEntityColumnReference(BGReverseRelationColumn.GetColumnId(field),
                        field.FullName));
                }

                if (!IsPinned(pinnedColumns, BGEntitiesServiceColumn.ExtractedColumns))
                {
                    columns.Add(new BGEntityColumnReference(BGEntitiesServiceColumn.ExtractedColumns,
                        BGEditorI18n.BGEntityColumnOrder_ExtractedColumns));
                }

                return columns;
            }
        }
    }
}
