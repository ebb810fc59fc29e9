/*
 * A value input port that holds an optional typed-in default value; when it is read during a run,
 * it yields the freshly computed value of its linked output, or that default, converted to the
 * port's type.
 */
namespace BansheeGz.BGDatabase
{
    internal class BGCalcValueInput : BGCalcPortA, BGCalcValueInputI
    {
        private object defaultValue;

        public BGCalcValueInput(BGCalcUnitA unit, string id, string name, BGCalcTypeCode typeCode) : base(unit, id, name, typeCode)
        {
        }

        public override BGCalcPortTypeEnum PortType
        {
            get { return BGCalcPortTypeEnum.InValue; }
        }

        public bool SupportDefaultValue
        {
            get { return TypeCode.SupportDefaultValue; }
        }

        public bool HasDefaultValue
        {
            // Only a value set through DefaultValue counts; the type code's own default does not.
            get { return defaultValue != null; }
        }

        public object DefaultValue
        {
            get { return defaultValue ?? TypeCode.DefaultValue; }
            set
            {
                defaultValue = value;
                UnitA.FireChange();
            }
        }

        /// <summary>The value of the linked output (computed now), or the default value, as this port's type</summary>
        internal object GetValue(BGCalcFlowContext context)
        {
            var value = ConnectedPort is BGCalcValueOutput output ? output.UnitA.Compute(context, output) : DefaultValue;
            // E.g. an int input fed by a float output that computes 2.7 gets 3, because Convert
            // rounds to the nearest number.
            return BGCalcTypeCode.ConvertTo(value, Type);
        }
    }
}
