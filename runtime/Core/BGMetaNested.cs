namespace BansheeGz.BGDatabase
{
    /// <summary>Nested table: its rows belong to rows of the owner table</summary>
    [MetaDescriptor(Name = "nested", ManagerType = "BansheeGz.BGDatabase.Editor.BGMetaManagerNested", SkipInList = true)]
    public partial class BGMetaNested : BGMetaNestedContract
    {
        /// <summary>
        /// Kept out of the table kind list (SkipInList); CopyNested makes these for nested fields.
        /// </summary>
        public BGMetaNested(BGRepo repo, string name) : base(repo, name)
        {
        }

        public BGMetaNested(BGRepo repo, BGId id, string name) : base(repo, id, name)
        {
        }
    }
}
