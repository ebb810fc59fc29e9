namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>A database object (e.g. a table) shown in the tree</summary>
    public class BGTreeViewDbNodeModel<T> : BGTreeViewDbNodeA where T : BGObjectWithNameI
    {
        private readonly T model;

        public BGTreeViewDbNodeModel(T model)
        {
            this.model = model;
        }

        public T Model => model;

        /// <summary>The database object behind the node (same as Model)</summary>
        public T DbObject => model;

        public override BGId Id => model.Id;

        protected override string GetName() => model.Name;
    }
}
