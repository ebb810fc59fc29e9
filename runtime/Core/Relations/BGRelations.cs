/*
 * Decides whether a field references a given table. It checks which relation interface the field
 * implements: a single-table relation, a set of tables, or a view's mapped tables.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Which tables a relation field points to</summary>
    internal static class BGRelations
    {
        internal static bool PointsTo(BGField field, BGMetaEntity meta)
        {
            switch (field)
            {
                // Cases are tested in order, so a field implementing more than one of these
                // interfaces is judged by the first one that matches.
                case BGRelationI relation:
                    return relation.RelatedMeta == meta;
                case BGManyTablesRelationI manyTables:
                    return manyTables.RelatedMetas != null && manyTables.RelatedMetas.Contains(meta);
                case BGFieldViewRelationI viewRelation:
                    return viewRelation.View != null && viewRelation.View.Mappings.IsIncluded(meta.Id);
                default:
                    return false;
            }
        }
    }
}
