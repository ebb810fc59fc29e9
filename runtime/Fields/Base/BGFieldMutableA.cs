namespace BansheeGz.BGDatabase
{
    /// <summary>A field whose values are changed in place (lists, arrays): setting the same instance back tells about the change</summary>
    public abstract class BGFieldMutableA<T> : BGField<T> where T : class
    {
        protected BGFieldMutableA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldMutableA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public override T this[int entityIndex]
        {
            get { return base[entityIndex]; }
            set
            {
                if (value != null && ReferenceEquals(base[entityIndex], value)) FireValueChanged(entityIndex);
                else base[entityIndex] = value;
            }
        }
    }
}
