namespace BansheeGz.BGDatabase
{
    /// <summary>A typed value with an id: a variable of a graph or a setting of a unit</summary>
    public abstract class BGCalcVarA
    {
        private object value;

        protected BGCalcVarA(byte id, BGCalcTypeCode typeCode, object value)
        {
            Id = id;
            TypeCode = typeCode;
            this.value = value;
        }

        public byte Id { get; }

        public BGCalcTypeCode TypeCode { get; }

        public object Value
        {
            get { return value; }
            set
            {
                if (Equals(this.value, value)) return;
                this.value = value;
                OnValueChanged();
            }
        }

        protected abstract void OnValueChanged();
    }
}
