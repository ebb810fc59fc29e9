namespace BansheeGz.BGDatabase
{
    /// <summary>A top-level table whose rows stand on their own</summary>
    public abstract class BGMetaRowContract : BGMetaEntity
    {
        protected BGMetaRowContract(BGRepo repo, string name) : base(repo, name)
        {
        }

        protected BGMetaRowContract(BGRepo repo, BGId id, string name) : base(repo, id, name)
        {
        }

        /// <summary>A copy of this table under a new name and new ids: its fields, and its rows if copyRows</summary>
        public BGMetaEntity Duplicate(string name, bool copyRows)
        {
            Repo.ErrorIfMetaNameIsNotUnique(name);
            var copy = Create(Repo, GetType().FullName, BGId.NewId, name, ConfigToString(), false, null, UniqueName, Singleton, EmptyName);
            copy.Comment = Comment;
            var fieldCopies = new BGField[CountFields];
            ForEachField(field =>
            {
                var fieldCopy = BGField.Create(copy, field.GetType().FullName, BGId.NewId, field.Name, field.ConfigToString(), field.System, field.Addon,
                    field.DefaultValue, field.Required);
                fieldCopy.Comment = field.Comment;
                fieldCopies[field.Index] = fieldCopy;
            });
            if (!copyRows) return copy;
            ForEachEntity(entity =>
            {
                var entityCopy = copy.NewEntity();
                foreach (var fieldCopy in fieldCopies) fieldCopy.CopyValue(GetField(fieldCopy.Name), entity.Index, entityCopy.Index);
            });
            return copy;
        }
    }
}
