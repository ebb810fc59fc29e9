/*
 * A control input port: it has the control type code, carries no value and reports InControl as
 * its kind.
 */
namespace BansheeGz.BGDatabase
{
    internal class BGCalcControlInput : BGCalcPortA
    {
        public BGCalcControlInput(BGCalcUnitA unit, string id, string name) : base(unit, id, name, BGCalcTypeCodeRegistry.Control)
        {
        }

        public override BGCalcPortTypeEnum PortType
        {
            get { return BGCalcPortTypeEnum.InControl; }
        }
    }
}
