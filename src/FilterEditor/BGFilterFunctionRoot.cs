/*
 * Sits at the top of a filter tree for one table. It runs the inherited group filtering, then
 * orders the result by a list of sort fields, and round-trips through JSON with Unity's
 * JsonUtility. FieldId values are marked NonSerialized, so the serialization callbacks copy each
 * one to and from its string form. Meta is looked up again on every access, and Filter drops any
 * sort field that the current table no longer supports. FromJson rebuilds a root for a given table
 * id and calls Setup, falling back to an empty root when parsing fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [Serializable]
    public class BGFilterFunctionRoot : BGFilterFunctionGroup, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Identifies the table this filter belongs to. Filter checks for Meta being null and then
        /// skips sorting rather than failing.
        /// </summary>
        public BGId MetaId;

        /// <summary>
        /// Optional custom name. When it is null or empty, DisplayName falls back to
        /// BGFilterTable.ViewName.
        /// </summary>
        public string DName;

        /// <summary>
        /// Order matters: index 0 is the primary sort key, and each later entry only breaks ties
        /// left by the earlier ones.
        /// </summary>
        public List<SortField> SortFields = new List<SortField>();

        #region Computable

        public BGFilterFunctionRoot()
        {

        }

        public BGFilterFunctionRoot(BGId metaId)
        {
            MetaId = metaId;
        }

        public BGMetaEntity Meta => BGRepo.I.GetMeta(MetaId);

        public bool HasSortField => SortFields.Count > 0;

        public override string Name => "Root: " + base.Name;

        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(DName))
                {
                    return DName;
                }

                return BGFilterTable.ViewName;
            }
        }

        #endregion


        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        /// <summary>
        /// The metaId argument replaces whatever id the JSON held, and Setup runs only after that.
        /// Any exception in parsing or setup is logged together with the raw JSON, and an empty
        /// root for the same table is returned, so callers never get null.
        /// </summary>
        public new static BGFilterFunctionRoot FromJson(string json, BGId metaId)
        {
            BGFilterFunctionRoot result;
            try
            {
                result = JsonUtility.FromJson<BGFilterFunctionRoot>(json);
                result.MetaId = metaId;
                result.Setup();
            }
            catch (Exception e)
            {
                Debug.Log("Can't parse filter function: metaId=" + metaId + ". Json=" + json);
                Debug.LogException(e);
                result = new BGFilterFunctionRoot(metaId);
            }

            return result;
        }

        /// <summary>
        /// Sorting runs after the inherited filtering, so it only orders the entities that survived
        /// the filter conditions.
        /// </summary>
        public override List<BGEntity> Filter(List<BGEntity> entities)
        {
            var list = base.Filter(entities);
            if (list.Count == 0 || SortFields.Count == 0)
            {
                return list;
            }

            var meta = Meta;

            if (meta == null)
            {
                return list;
            }

            // remove inconsistent sort fields
            for (var i = SortFields.Count - 1; i >= 0; i--)
            {
                var sortField = SortFields[i];
                // The loop walks backwards so RemoveAt does not shift the entries still to be
                // checked. Removals change SortFields itself, so they persist and show up in later
                // serialization.
                if (!meta.HasField(sortField.FieldId))
                {
                    SortFields.RemoveAt(i);
                    continue;
                }

                var field = meta.GetField(sortField.FieldId);

                // A field stays sortable if its value type implements IComparable, or if
                // GetSortProvider knows a key for it, such as relations and nullable primitives.
                if (!typeof(IComparable).IsAssignableFrom(field.ValueType) && !SupportAsSortField(field))
                {
                    SortFields.RemoveAt(i);
                }
            }

            if (SortFields.Count == 0)
            {
                return list;
            }

            //first sorting criterion
            var firstSortField = SortFields[0];
            // OrderBy on the first field creates the IOrderedEnumerable that the later ThenBy
            // calls extend.
            var firstField = meta.GetField(firstSortField.FieldId);
            IOrderedEnumerable<BGEntity> ordered;
            // Comparable types sort on the raw value. Other field kinds sort on the key supplied
            // by GetSortProvider.
            if (typeof(IComparable).IsAssignableFrom(firstField.ValueType))
            {
                ordered = firstSortField.Descending
                    ? list.OrderByDescending(entity => firstField.GetValue(entity.Id))
                    : list.OrderBy(entity => firstField.GetValue(entity.Id));
            }
            else
            {
                var sortProvider = GetSortProvider(firstField);
                ordered = firstSortField.Descending
                    ? list.OrderByDescending(sortProvider)
                    : list.OrderBy(sortProvider);
            }

            //the rest sorting criterias
            for (var i = 1; i < SortFields.Count; i++)
            {
                // Example: with fields [name ascending, level descending], entities that share a
                // name come out ordered by level from high to low.
                var sortField = SortFields[i];
                var field = meta.GetField(sortField.FieldId);

                if (typeof(IComparable).IsAssignableFrom(field.ValueType))
                {
                    ordered = sortField.Descending
                        ? ordered.ThenByDescending(entity => field.GetValue(entity.Id))
                        : ordered.ThenBy(entity => field.GetValue(entity.Id));
                }
                else
                {
                    var sortProvider = GetSortProvider(field);

                    ordered = sortField.Descending
                        ? ordered.ThenByDescending(sortProvider)
                        : ordered.ThenBy(sortProvider);
                }
            }

            // The LINQ ordering is deferred, so the key lambdas run only here, once the list is
            // built.
            return ordered.ToList();
        }

        /// <summary>
        /// Writes each FieldId into FieldIdString so JsonUtility stores it, because FieldId itself
        /// is NonSerialized.
        /// </summary>
        public void OnBeforeSerialize()
        {
            if (SortFields.Count == 0)
            {
                return;
            }

            foreach (var sortField in SortFields)
            {
                sortField.FieldIdString = sortField.FieldId.ToString();
            }
        }

        /// <summary>
        /// Rebuilds each FieldId from the stored string after JsonUtility has filled SortFields.
        /// </summary>
        public void OnAfterDeserialize()
        {
            if (SortFields.Count == 0)
            {
                return;
            }

            foreach (var sortField in SortFields)
            {
                sortField.FieldId = new BGId(sortField.FieldIdString);
            }
        }

        /// <summary>
        /// Output example: "Filter: ...\nSort: name ascending, level descending". An error, if
        /// present, replaces everything else.
        /// </summary>
        public override string ToString()
        {
            var error = Error;
            if (error != null)
            {
                return "ERROR: " + error;
            }

            var result = base.ToString();
            if (!string.IsNullOrEmpty(result))
            {
                result = "Filter: " + result;
            }

            if (SortFields.Count == 0)
            {
                return result;
            }

            result += "\nSort: ";
            var meta = Meta;
            for (var i = 0; i < SortFields.Count; i++)
            {
                var sortField = SortFields[i];

                // A field that can no longer be found comes back null and is printed as "unknown".
                var field = meta.GetField(sortField.FieldId, false);

                if (i != 0)
                {
                    result += ", ";
                }

                result += field == null ? "unknown" : field.Name;

                result += sortField.Descending ? " descending" : " ascending";
            }


            return result;
        }

        /// <summary>
        /// Also drops all sort fields, not just the filter conditions.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            SortFields.Clear();
        }

        /// <summary>
        /// Each SortField is copied through the copy constructor, so the two roots never share
        /// SortField objects. Setup runs even when source is null.
        /// </summary>
        public void CopyFrom(BGFilterFunctionRoot source)
        {
            base.CopyFrom(source);
            if (source != null)
            {
                MetaId = source.MetaId;
                foreach (var sortField in source.SortFields)
                {
                    SortFields.Add(new SortField(sortField));
                }
            }

            Setup();
        }

        /// <summary>
        /// can this field handled by order provider (if it's primitive then don't handle by order provider)
        /// </summary>
        public bool SupportAsSortField(BGField field)
        {
            return GetSortProvider(field) != null;
        }

        #region private

        /// <summary>
        /// Returns a key selector for field kinds that are not IComparable. Relations sort by the
        /// Name of the related entity, using the first one for multi-value relations, and the key
        /// is null when nothing is related. Nullable primitives sort by their boxed value. A null
        /// return means the field is not sortable.
        /// </summary>
        private Func<BGEntity, object> GetSortProvider(BGField field)
        {
            switch (field)
            {
                case BGFieldRelationSingleContract fieldRelationSingle:
                    return entity => fieldRelationSingle[entity.Index]?.Name;
                case BGFieldRelationMultipleContract fieldRelationMultiple:
                    return entity =>
                    {
                        var l = fieldRelationMultiple[entity.Index];
                        return l == null || l.Count == 0 ? null : l[0].Name;
                    };
                case BGFieldManyRelationsSingleContract fieldManyRelationSingle:
                    return entity => fieldManyRelationSingle[entity.Index]?.Name;
                case BGFieldManyRelationsMultiple fieldManyRelationMultiple:
                    return entity =>
                    {
                        var l = fieldManyRelationMultiple[entity.Index];
                        return l == null || l.Count == 0 ? null : l[0].Name;
                    };
                case BGFieldBoolNullableContract _:
                case BGFieldIntNullableContract _:
                case BGFieldLongNullableContract _:
                case BGFieldFloatNullableContract _:
                case BGFieldDoubleNullableContract _:
                    return entity => field.GetValue(entity.Index);
                default:
                    return null;
            }
        }

        #endregion

        /// <summary>
        /// FieldIdString is the serialized form and FieldId the runtime form; the root's
        /// serialization callbacks keep the two in step.
        /// </summary>
        [Serializable]
        public class SortField : BGObjectI
        {
            public string FieldIdString;
            [NonSerialized] public BGId FieldId;
            public bool Descending;

            public BGId Id => FieldId;

            public SortField()
            {
                
            }

            /// <summary>
            /// A null source leaves every member at its default value.
            /// </summary>
            public SortField(SortField other)
            {
                if (other == null)
                {
                    return;
                }

                FieldIdString = other.FieldIdString;
                FieldId = other.FieldId;
                Descending = other.Descending;
            }
        }
    }
}
