/*
 * A control output port with the control type code; being a single end, each new link made through
 * Connect replaces its old one.
 */
namespace BansheeGz.BGDatabase
{
    internal class BGCalcControlOutput : BGCalcPortA, BGCalcControlOutputI
    {
        public BGCalcControlOutput(BGCalcUnitA unit, string id, string name) : base(unit, id, name, BGCalcTypeCodeRegistry.Control)
        {
        }

        public override BGCalcPortTypeEnum PortType
        {
            get { return BGCalcPortTypeEnum.OutControl; }
        }
    }
}
