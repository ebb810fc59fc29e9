/*
 * Tracks which column the entity table is sorted by and in which direction, saves that choice per
 * meta in the editor settings model, and reorders entity lists to match. The constructor restores
 * the saved field and order, and falls back to the name sentinel when the saved field is empty or
 * no longer on the meta. OnHeaderClick checks the clicked column, either flips the order or
 * switches the field, saves the state, moves the value-change listener and raises SortChanged.
 * Sort compares field values directly when the value type is IComparable; otherwise it uses a
 * type-matched entry from the static sorter table. A listener on the current sort field raises
 * SortFieldValueChanged, and Dispose detaches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Enables sorting by header click
    /// </summary>
    public class BGEntityTableSorter : IDisposable
    {

        /// <summary>
        /// Sentinel id for the name column. When it is selected, Sort compares nothing: it keeps
        /// the incoming order, or reverses it for descending.
        /// </summary>
        internal static readonly BGId sortByName = new BGId(BGConstEditor.SortByName);
        
        /// <summary>
        /// Raised after a header click has changed the sort field or order, so the view can
        /// re-sort.
        /// </summary>
        public event Action SortChanged;
        /// <summary>
        /// Raised when a value of the current sort field changes, since the existing order may then
        /// be stale.
        /// </summary>
        public event Action SortFieldValueChanged;

        private readonly BGMetaEntity metaEntity;
        private BGId sortField;
        /// <summary>
        /// False means ascending and true means descending, both in Sort and in
        /// GetTableHeaderStyle.
        /// </summary>
        private bool sortOrder;
        /// <summary>
        /// The field that was sorted on before the last header click, kept so SetupListeners can
        /// detach its handler.
        /// </summary>
        private BGId sortFieldPrev;

        /// <summary>
        /// Explicit sorters for field types whose value type is not IComparable. GetSorter takes
        /// the first entry whose type is assignable from the field's runtime type, so entry order
        /// matters when types are related. Relation fields sort by related entity name, and
        /// nullable fields by their nullable value.
        /// </summary>
        private static readonly List<SortableField> sortableTypes = new List<SortableField>
        {
            new SortableField(typeof(BGFieldRelationSingleContract), (field, reverse, list) =>
            {
                var contract = (BGFieldContract<BGEntity>) field;
                return !reverse
                    ? list.OrderBy(f => GetSortingCell(contract, f)).ToList()
                    : list.OrderByDescending(f => GetSortingCell(contract, f)).ToList();
            }),
            new SortableField(typeof(BGFieldRelationMultipleContract), (field, reverse, list) =>
            {
                // Multiple-value relations sort by the name of the first related entity only; see
                // the overload below.
                var contract = (BGFieldContract<List<BGEntity>>) field;
                return !reverse
                    ? list.OrderBy(f => GetSortingCell(contract, f)).ToList()
                    : list.OrderByDescending(f => GetSortingCell(contract, f)).ToList();
            }),

            new SortableField(typeof(BGFieldViewRelationSingleContract), (field, reverse, list) =>
            {
                var contract = (BGFieldContract<BGEntity>) field;
                return !reverse
                    ? list.OrderBy(f => GetSortingCell(contract, f)).ToList()
                    : list.OrderByDescending(f => GetSortingCell(contract, f)).ToList();
            }),
            new SortableField(typeof(BGFieldViewRelationMultiple), (field, reverse, list) =>
            {
                var contract = (BGFieldContract<List<BGEntity>>) field;
                return !reverse
                    ? list.OrderBy(f => GetSortingCell(contract, f)).ToList()
                    : list.OrderByDescending(f => GetSortingCell(contract, f)).ToList();
            }),


            new SortableField(typeof(BGFieldManyRelationsSingleContract), (field, reverse, list) =>
            {
                var contract = (BGFieldContract<BGEntity>) field;
                return !reverse
                    ? list.OrderBy(f => GetSortingCell(contract, f)).ToList()
                    : list.OrderByDescending(f => GetSortingCell(contract, f)).ToList();
            }),
            new SortableField(typeof(BGFieldManyRelationsMultiple), (field, reverse, list) =>
            {
                var contract = (BGFieldContract<List<BGEntity>>) field;
                return !reverse
                    ? list.OrderBy(f => GetSortingCell(contract, f)).ToList()
                    : list.OrderByDescending(f => GetSortingCell(contract, f)).ToList();
            }),


            new SortableField(typeof(BGFieldBoolNullableContract),
                (field, reverse, list) => sortByNullable1((BGFieldBoolNullableContract) field, reverse, list)),
            new SortableField(typeof(BGFieldIntNullableContract),
                (field, reverse, list) => sortByNullable1((BGFieldIntNullableContract) field, reverse, list)),
            new SortableField(typeof(BGFieldLongNullableContract),
                (field, reverse, list) => sortByNullable1((BGFieldLongNullableContract) field, reverse, list)),
            new SortableField(typeof(BGFieldFloatNullableContract),
                (field, reverse, list) => sortByNullable1((BGFieldFloatNullableContract) field, reverse, list)),
            new SortableField(typeof(BGFieldDoubleNullableContract),
                (field, reverse, list) => sortByNullable1((BGFieldDoubleNullableContract) field, reverse, list))
        };

        /// <summary>
        /// The key is the related entity's name at the row index, or null when none is set. The
        /// default comparer puts null keys before any name in ascending order.
        /// </summary>
        private static object GetSortingCell(BGFieldContract<BGEntity> f, BGEntity g)
        {
            return f[g.Index]?.Name;
        }
        
        /// <summary>
        /// Only the first list element counts, so rows holding [B, A] and [B, C] get equal keys and
        /// keep their incoming relative order. A null or empty list gives a null key, which sorts
        /// first when ascending.
        /// </summary>
        private static object GetSortingCell(BGFieldContract<List<BGEntity>> f, BGEntity g)
        {
            var value = f[g.Index];
            return value == null || value.Count == 0 ? null : value[0].Name;
        }

        /// <summary>
        /// The default Nullable&lt;T&gt; comparison puts null before every value. For example,
        /// ascending int? values 3, null, 1 come out as null, 1, 3.
        /// </summary>
        private static List<BGEntity> sortByNullable1<T>(BGFieldContract<Nullable<T>> fieldNullable, bool reverse, List<BGEntity> list) where T : struct
        {
            return !reverse
                ? list.OrderBy(entity => fieldNullable[entity.Index]).ToList()
                : list.OrderByDescending(entity => fieldNullable[entity.Index]).ToList();
        }

        /// <summary>
        /// Sort field Id
        /// </summary>
        public BGId SortFieldId => sortField;

        /// <summary>
        /// New sorter
        /// </summary>
        /// <param name="meta">for which meta</param>
        public BGEntityTableSorter(BGMetaEntity meta)
        {

            //save it
            metaEntity = meta;

            //restore sort field
            var restore = BGSettingsEditor.Model.GetSortField(meta.Id);
            
            //restore order
            sortOrder = BGSettingsEditor.Model.GetSortOrder(meta.Id);

            // Falls back to the name sentinel when nothing was saved or the saved field has since
            // been removed from the meta.
            sortField = restore.IsEmpty || !meta.HasField(restore) ? sortByName : restore;

            //set up a listener
            SetupListeners();
        }

        /// <summary>
        /// Sort provided list of entities
        /// </summary>
        public List<BGEntity> Sort(List<BGEntity> data)
        {
            // In name mode the passed list itself is returned. For descending it is reversed in
            // place, which changes the caller's list.
            if (sortField == sortByName)
            {
                if (sortOrder)
                {
                    data.Reverse();
                }
            }
            else
            {
                // The field may have been deleted since it was chosen. In that case this call
                // returns the data unchanged, and the switch to the name sentinel takes effect on
                // later calls.
                var field = metaEntity.GetField(sortField, false);
                if (field != null)
                {
                    //standard fields and implicit many/one and views with single/multiple value types sorting
                    if (typeof(IComparable).IsAssignableFrom(field.ValueType))
                    {
                        // Values are read by entity Id. OrderBy is stable, so rows with equal
                        // values keep their incoming order.
                        data = sortOrder
                            ? data.OrderByDescending(entity => field.GetValue(entity.Id)).ToList()
                            : data.OrderBy(entity => field.GetValue(entity.Id)).ToList();
                    }
                    //unknown type => try to find explicit sorting
                    else
                    {
                        Func<BGField, bool, List<BGEntity>, List<BGEntity>> function;
                        if (GetSorter(field, out function))
                        {
                            // The sorter receives sortOrder as its reverse flag, so true yields
                            // descending.
                            data = function(field, sortOrder, data);
                        }
                        else
                        {
                            //return to standard sorting, probably something went wrong
                            sortField = sortByName;
                        }
                    }
                }
                else
                {
                    //return to standard sorting, probably something went wrong
                    sortField = sortByName;
                }
            }

            return data;
        }

        /// <summary>
        /// A linear scan over the table. It returns false, with function set to null, when no
        /// entry's type matches.
        /// </summary>
        private static bool GetSorter(BGField field, out Func<BGField, bool, List<BGEntity>, List<BGEntity>> function)
        {
            function = null;
            for (var i = 0; i < sortableTypes.Count; i++)
            {
                var item = sortableTypes[i];
                if (item.getRuntimeType().IsAssignableFrom(field.GetType()))
                {
                    function = item.getF();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when a sortable column was picked and the sort state changed. If an
        /// error-reporting call returns, fieldId is still empty and the method returns false.
        /// </summary>
        public bool OnHeaderClick(BGTableView<BGEntity>.Column column)
        {
            if (column == null)
            {
                return false;
            }
            
            //find field Id
            var fieldId = BGId.Empty;
            // Of the service columns, only the one named by NameService can be sorted, and it maps
            // to the name sentinel.
            if (column.IsServiceColumn)
            {
                if (string.Equals(column.Name, BGTxtEditor.NameService.I()))
                {
                    fieldId = sortByName;
                }
                else
                {
                    //unsupported service column
                    BGEditorUtility.Exit(BGTxtEditor.ErrorNoSortColumnable.I());
                }
            }
            else if (column is BGColumnForId)
            {
                //unsupported service column
                BGEditorUtility.Exit(BGTxtEditor.ErrorNoSortColumnActions.I());
            }
            else
            {
                //standard field column
                var columnI = column as BGFieldColumnI;
                if (columnI == null)
                {
                    //unsupported column
                    BGEditorUtility.Exit(BGTxtEditor.ErrorNoSortColumnable.I());
                }
                else
                {

                    // A column whose field is null leaves fieldId empty, so the click is ignored.
                    var field = columnI.Field;
                    if (field != null)
                    {
                        //check if sorting is supported
                        BGEditorUtility.ExitIf(
                            !typeof(IComparable).IsAssignableFrom(field.ValueType) && !GetSorter(field, out _),
                            BGTxtEditor.ErrorNoSortColumnable.I());
                        // Only reached when the value type is IComparable or an explicit sorter
                        // exists, matching the two paths in Sort.
                        fieldId = field.Id;
                    }
                }
            }

            if (fieldId.IsEmpty)
            {
                return false;
            }

            //remember prev index to remove listener
            sortFieldPrev = sortField;

            // Clicking the same column flips the order. Clicking another column keeps the current
            // direction: sorted descending by A, a click on B gives B descending.
            if (sortField == fieldId)
            {
                sortOrder = !sortOrder;
            }
            else
            {
                sortField = fieldId;
            }

            //save sorting
            BGSettingsEditor.Model.SetSortField(metaEntity.Id, sortField, sortOrder);

            // Must run after sortFieldPrev and sortField are updated. On a repeat click on the
            // same field the handler is removed and then re-added, so it is never attached twice.
            SetupListeners();

            // Raised only after the new state has been saved.
            SortChanged?.Invoke();

            return true;
        }

        /// <summary>
        /// Returns null for every column except the sorted one, so the caller can use its default
        /// header style.
        /// </summary>
        public GUIStyle GetTableHeaderStyle(BGTableView<BGEntity>.Column column)
        {
            var sortCell = false;
            if (column.IsServiceColumn)
            {
                sortCell = SortFieldId == sortByName && string.Equals(column.Name, BGTxtEditor.NameService.I());
            }
            else
            {
                var columnI = column as BGFieldColumnI;
                if (columnI != null)
                {
                    var field = columnI.Field;
                    sortCell = field != null && field.Id == SortFieldId;
                }
            }

            if (!sortCell)
            {
                return null;
            }


            if (!sortOrder)
            {
                return BGStyle.CellHeaderAsc;
            }

            return BGStyle.CellHeaderDesc;
        }

        private void SetupListeners()
        {
            //remove prev. listener (if any)
            if (!sortFieldPrev.IsEmpty && metaEntity.HasField(sortFieldPrev))
            {
                // The HasField check comes before GetField with the true flag, so a field deleted
                // in the meantime is skipped.
                metaEntity.GetField(sortFieldPrev, true).ValueChanged -= CurrentSortFieldOnValueChanged;
            }

            //add listener
            var field = metaEntity.GetField(sortField, false);
            // When the name sentinel is active, no field is found and no listener is attached.
            if (field != null)
            {
                field.ValueChanged += CurrentSortFieldOnValueChanged;
            }
        }

        private void CurrentSortFieldOnValueChanged(object sender, BGEventArgsField eventArgs)
        {
            SortFieldValueChanged?.Invoke();
        }

        /// <summary>
        /// Only the current field's handler needs removing, because SetupListeners already detached
        /// handlers from earlier fields.
        /// </summary>
        public void Dispose()
        {
            //remove listener
            if (metaEntity.HasField(sortField))
            {
                metaEntity.GetField(sortField, true).ValueChanged -= CurrentSortFieldOnValueChanged;
            }
        }

        /// <summary>
        /// Pairs a field type with the function that sorts entities by that field. The function
        /// takes the field, a descending flag and the list, and returns the sorted list.
        /// </summary>
        private class SortableField
        {
            private readonly Type runtimeType;
            private readonly Func<BGField, bool, List<BGEntity>, List<BGEntity>> f;

            public Type getRuntimeType()
            {
                return runtimeType;
            }
            
            public Func<BGField, bool, List<BGEntity>, List<BGEntity>> getF()
            {
                return f;
            }

            public SortableField(Type runtimeType, Func<BGField, bool, List<BGEntity>, List<BGEntity>> f)
            {
                this.runtimeType = runtimeType;
                this.f = f;
            }
        }

    }
}
