/*
 * Reads a graph variable's value from the flow context. Its output is rebuilt with the variable's
 * type whenever the type setting changes.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcUnitGetVar : BGCalcUnitVarA
    {
        private BGCalcValueOutputI output;

        public override string Title
        {
            get { return "Get " + VarName; }
        }

        protected override void OnTypeChange(BGCalcTypeCode typeCode)
        {
            RemovePort(output);
            output = AddOutput("value", "Value", typeCode);
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI port)
        {
            // The value comes from the running context, not from the type setting's default.
            return context.GetVar(VarId);
        }
    }
}
