namespace BansheeGz.BGDatabase
{
    /// <summary>A table whose rows belong to rows of an owner table (the owner relation is added by the relation fields)</summary>
    public abstract partial class BGMetaNestedContract : BGMetaEntity
    {
        /// <summary>
        /// Constructors only pass through; the owner relation id is set afterwards, as CopyNested
        /// does.
        /// </summary>
        protected BGMetaNestedContract(BGRepo repo, string name) : base(repo, name)
        {
        }

        protected BGMetaNestedContract(BGRepo repo, BGId id, string name) : base(repo, id, name)
        {
        }
    }
}
