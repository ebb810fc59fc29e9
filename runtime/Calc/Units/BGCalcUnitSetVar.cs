/*
 * Stores its input into a graph variable in the flow context, where GetVar units of the same
 * variable read it, then continues to the next control output.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Sets a variable for the rest of the run</summary>
    public class BGCalcUnitSetVar : BGCalcUnitVarA
    {
        private readonly BGCalcControlOutputI next;
        private BGCalcValueInputI input;

        public BGCalcUnitSetVar()
        {
            AddInControl();
            next = AddOutControl();
        }

        public override string Title
        {
            get { return "Set " + VarName; }
        }

        protected override void OnTypeChange(BGCalcTypeCode typeCode)
        {
            RemovePort(input);
            // The input is remade whenever the type setting changes, so its type follows the
            // variable's type.
            input = AddInput("value", "Value", typeCode);
        }

        protected internal override BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            context.SetVar(VarId, Get(context, input));
            return next;
        }
    }
}
