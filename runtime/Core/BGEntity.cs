/*
 * Represents a table row as an id plus an Index into the table's per-field value lists, and every
 * value read or write goes through a field at that index. Name uses the table's name field.
 * Duplicate adds a new last row and copies each value across through its text form.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A row of a table; its values live in the table's fields at the row's index</summary>
    public class BGEntity : BGObject, BGIndexableI
    {
        internal BGEntity(BGMetaEntity meta, BGId id) : base(id)
        {
            Meta = meta;
        }

        public BGMetaEntity Meta { get; }

        public BGId MetaId
        {
            get { return Meta.Id; }
        }

        public string MetaName
        {
            get { return Meta.Name; }
        }

        public BGRepo Repo
        {
            get { return Meta.Repo; }
        }

        public int Index { get; internal set; }

        public string Name
        {
            // Null when the table has no name field, so FullName then falls back to the id.
            get { return Meta.NameField?[Index]; }
            set
            {
                var field = Meta.NameField;
                if (field == null) throw new BGException("Table [{0}] has no name field", Meta.Name);
                field[Index] = value;
            }
        }

        public string FullName
        {
            get { return Meta.Name + "." + (string.IsNullOrEmpty(Name) ? Id.ToString() : Name); }
        }

        public T Get<T>(BGId fieldId)
        {
            // The cast needs the field to hold values of type T.
            return ((BGField<T>)Meta.GetField(fieldId))[Index];
        }

        public T Get<T>(string fieldName)
        {
            return ((BGField<T>)Meta.GetField(fieldName))[Index];
        }

        public void Set(BGField field, object value)
        {
            field.SetValue(Index, value);
        }

        public override void Delete()
        {
            Meta.DeleteEntities(new[] { this });
        }

        /// <summary>A new last row with a copy of this row's values (a unique name is not copied)</summary>
        public BGEntity Duplicate()
        {
            var copy = Meta.NewEntity();
            Meta.ForEachField(field =>
            {
                // When names must be unique, the name field is skipped, so the copy keeps the name
                // its new row started with.
                if (field is BGFieldEntityNameContract && Meta.UniqueName) return;
                field.CopyValue(field, Index, copy.Index);
            });
            return copy;
        }

        public override string ToString()
        {
            return FullName;
        }
    }
}
