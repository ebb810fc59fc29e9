namespace BansheeGz.BGDatabase
{
    public partial class BGMetaNested
    {
        /// <summary>Whether the field is the owner relation of a nested table</summary>
        public static bool IsNestedRelation(BGField field)
        {
            return field != null && field.Meta is BGMetaNestedContract nested && nested.OwnerRelationId == field.Id;
        }
    }
}
