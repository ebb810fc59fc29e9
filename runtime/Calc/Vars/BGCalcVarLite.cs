namespace BansheeGz.BGDatabase
{
    /// <summary>A setting of a unit (a literal's value, the table it reads...): changing it may change the unit's ports</summary>
    public class BGCalcVarLite : BGCalcVarA
    {
        private readonly BGCalcVarLiteContainer container;

        internal BGCalcVarLite(BGCalcVarLiteContainer container, byte id, BGCalcTypeCode typeCode, object value) : base(id, typeCode, value)
        {
            this.container = container;
        }

        protected override void OnValueChanged()
        {
            container.OnChange(this);
        }
    }
}
