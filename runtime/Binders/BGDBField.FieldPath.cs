/*
 * Describes where a binding's value comes from: zero or more single-relation fields, followed by
 * either a table field or a special marker meaning the row reached. It is stored as dot-joined ids
 * (PathAsIds) and rebuilt by Parse, which resolves each id against the table the previous relation
 * points to. GetTargetEntity follows the relations from a starting row. GetValue then reads the
 * field there or, in the special case, returns that row through SpecialValueProvider. Equality and
 * hashing go by PathAsIds.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    public partial class BGDBField
    {
        /// <summary>A field of a table, possibly reached through single relations (e.g. Weapon.Owner.name); or a special value, the row itself</summary>
        public class FieldPath
        {
            private const char Separator = '.';

            private readonly List<BGFieldRelationSingleContract> relations;
            private readonly BGField targetField;
            private readonly string special;

            public FieldPath(BGField field, List<BGFieldRelationSingleContract> relations = null)
            {
                targetField = field;
                // The relations list is never null; an empty list means the value is read from the
                // starting row itself.
                this.relations = relations ?? new List<BGFieldRelationSingleContract>();
            }

            public FieldPath(string special, List<BGFieldRelationSingleContract> relations)
            {
                // Any non-null special string marks the special case. Its text is used only in the
                // id and name forms.
                this.special = special;
                this.relations = relations ?? new List<BGFieldRelationSingleContract>();
            }

            public BGField TargetField
            {
                get { return targetField; }
            }

            /// <summary>Whether the path ends with a special value (the row itself) instead of a field</summary>
            public bool UseSpecial
            {
                get { return special != null; }
            }

            public SpecialValueProvider ValueProvider
            {
                // A new, stateless provider is created on each read.
                get { return UseSpecial ? new SpecialValueProvider() : null; }
            }

            public string PathAsIds
            {
                get
                {
                    // Null when neither a field nor a special is set. Otherwise, relations with
                    // ids A and B and field id F give "A.B.F", and a special S takes the place of
                    // F.
                    if (targetField == null && special == null) return null;
                    var result = "";
                    foreach (var relation in relations) result += relation.Id + Separator.ToString();
                    return result + (special ?? targetField.Id.ToString());
                }
            }

            public string PathAsNames
            {
                get
                {
                    var result = "";
                    foreach (var relation in relations) result += relation.Name + Separator;
                    // Unlike PathAsIds this never returns null. With neither a field nor a
                    // special, the trailing null appends nothing, so the result ends with the
                    // separator or is empty.
                    return result + (special ?? targetField?.Name);
                }
            }

            /// <summary>The row holding the value: the row itself, or the one its relations lead to (null if a relation is empty)</summary>
            public BGEntity GetTargetEntity(BGEntity entity)
            {
                foreach (var relation in relations)
                {
                    // An empty relation midway ends the walk with null instead of following
                    // further relations.
                    if (entity == null) return null;
                    entity = (BGEntity)relation.GetValue(entity.Index);
                }
                return entity;
            }

            /// <summary>The rows the path goes through, from the given row to the target row</summary>
            internal List<BGEntity> GetEntitiesOnPath(BGEntity entity)
            {
                var result = new List<BGEntity>();
                foreach (var relation in relations)
                {
                    // Stops at the first empty relation, so the list holds no target row in that
                    // case. With relations r1 and r2 from row e0: if r1 is empty the result is
                    // [e0]; if only r2 is empty it is [e0, e1].
                    if (entity == null) return result;
                    result.Add(entity);
                    entity = (BGEntity)relation.GetValue(entity.Index);
                }
                if (entity != null) result.Add(entity);
                return result;
            }

            public object GetValue(BGEntity entity)
            {
                var target = GetTargetEntity(entity);
                if (target == null) return null;
                // The field is read by the index of the row reached, not of the starting row.
                return UseSpecial ? ValueProvider.GetValue(target) : targetField.GetValue(target.Index);
            }

            public Type GetValueType(BGMetaEntity meta)
            {
                return UseSpecial ? ValueProvider.GetValueType(meta) : targetField?.ValueType;
            }

            /// <summary>The path stored as ids (see PathAsIds), starting from the given table; null if a part is missing</summary>
            public static FieldPath Parse(BGMetaEntity meta, string pathAsIds)
            {
                if (string.IsNullOrEmpty(pathAsIds)) return null;
                var parts = pathAsIds.Split(Separator);
                var relations = new List<BGFieldRelationSingleContract>();
                // Every part but the last must be the id of a single relation on the current
                // table. The table then moves to relation.To, so the next id is looked up on the
                // related table.
                for (var i = 0; i < parts.Length - 1; i++)
                {
                    if (!BGId.TryParse(parts[i], out var relationId)) return null;
                    var relation = meta.GetField(relationId, false) as BGFieldRelationSingleContract;
                    if (relation == null) return null;
                    relations.Add(relation);
                    meta = relation.To;
                }
                var last = parts[parts.Length - 1];
                // The last part becomes a special marker whenever it does not parse as an id. A
                // part that parses but names no field on the reached table gives null.
                if (!BGId.TryParse(last, out var fieldId)) return new FieldPath(last, relations);
                var field = meta.GetField(fieldId, false);
                return field == null ? null : new FieldPath(field, relations);
            }

            public override bool Equals(object obj)
            {
                // Two paths are equal when their id strings match, which includes two paths that
                // both have a null id string.
                return obj is FieldPath other && string.Equals(PathAsIds, other.PathAsIds);
            }

            public override int GetHashCode()
            {
                // Matches Equals: paths with a null id string all hash to 0.
                return PathAsIds?.GetHashCode() ?? 0;
            }
        }

        /// <summary>The source of a field binding</summary>
        public class SourceProvider
        {
            public SourceProvider(FieldPath fieldPath)
            {
                FieldPath = fieldPath;
            }

            public FieldPath FieldPath { get; }
        }

        /// <summary>Gives the special value of a path: the row itself</summary>
        public class SpecialValueProvider
        {
            public Type GetValueType(BGMetaEntity meta)
            {
                // The type is BGEntity whatever table is passed, because the value is always the
                // row itself.
                return typeof(BGEntity);
            }

            public object GetValue(BGEntity entity)
            {
                return entity;
            }
        }
    }
}
