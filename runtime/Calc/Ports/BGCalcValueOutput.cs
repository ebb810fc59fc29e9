/*
 * A value output port: whoever reads a linked input gets its value by calling this port's unit's
 * Compute with this port.
 */
namespace BansheeGz.BGDatabase
{
    internal class BGCalcValueOutput : BGCalcPortA, BGCalcValueOutputI
    {
        public BGCalcValueOutput(BGCalcUnitA unit, string id, string name, BGCalcTypeCode typeCode) : base(unit, id, name, typeCode)
        {
        }

        public override BGCalcPortTypeEnum PortType
        {
            get { return BGCalcPortTypeEnum.OutValue; }
        }
    }
}
