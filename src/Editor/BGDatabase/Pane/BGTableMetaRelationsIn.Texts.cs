/*
 * Column headers and tooltips of the table that lists the relation fields referencing this table,
 * plus the names of the two relation types.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGTableMetaRelationsIn
    {
        private static string GetId() => "Id";
        private static string GetName() => "Field";
        private static string GetNameTooltip() => "Relation field that references this table";
        private static string GetTableName() => "Table";
        private static string GetTableNameTooltip() => "Table of the relation field";
        private static string GetFromTo() => "Type";
        private static string GetFromToTooltip() => "Relation type";
        private static string GetMany2Many() => "many to many";
        private static string GetMany2One() => "many to one";
    }
}
