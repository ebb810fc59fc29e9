namespace BansheeGz.BGDatabase
{
    /// <summary>A named index over one field of a table</summary>
    public class BGIndex : BGKey
    {
        public BGIndex(string name, BGField field) : this(BGId.NewId, name, field)
        {
        }

        public BGIndex(BGId id, string name, BGField field) : base(id, name, field)
        {
        }

        public BGField Field
        {
            get { return FindFields()[0]; }
            set { SetFields(new[] { value }); }
        }

        /// <summary>Fields with values that can be ordered can be indexed</summary>
        public static bool IsFieldSupportedAsIndex(BGField field)
        {
            return typeof(System.IComparable).IsAssignableFrom(field.ValueType) && !(field is BGAbstractRelationI);
        }
    }
}
