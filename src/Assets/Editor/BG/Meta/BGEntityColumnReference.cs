namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>A column of a rows table named by its column id: a field, a reverse relation or a service column</summary>
    public class BGEntityColumnReference
    {
        public BGEntityColumnReference(string columnId, string name)
        {
            ColumnId = columnId;
            Name = name;
        }

        public BGEntityColumnReference(BGField field) : this(field.Id.ToString(), field.Name)
        {
        }

        public string ColumnId { get; }

        public string Name { get; }

        /// <summary>Columns a user can hide or reorder: the fields and the reverse relations of the table</summary>
        public static System.Collections.Generic.List<BGEntityColumnReference> DataColumns(BGMetaEntity meta)
        {
            var result = new System.Collections.Generic.List<BGEntityColumnReference>();
            meta.ForEachField(field => result.Add(new BGEntityColumnReference(field)));
            foreach (var relation in BGReverseRelationColumn.GetReverseRelations(meta))
                result.Add(new BGEntityColumnReference(BGReverseRelationColumn.GetColumnId(relation), relation.FullName));
            return result;
        }
    }
}
