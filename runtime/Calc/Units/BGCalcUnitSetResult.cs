/*
 * Ends a flow by storing its input as the graph's result. The type code of its setting sets the
 * type of the input.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Gives the graph its result; its setting holds the result type</summary>
    public class BGCalcUnitSetResult : BGCalcUnitA
    {
        private const byte TypeVarId = 0;

        private BGCalcValueInputI input;

        public BGCalcUnitSetResult()
        {
            AddInControl();
        }

        public override string Title
        {
            get { return "Set result"; }
        }

        public void Init(BGCalcTypeCode resultCode)
        {
            SetVar(TypeVarId, resultCode, resultCode.DefaultValue);
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            // Only a change of type code replaces the input port.
            if (input != null && input.TypeCode.Equals(variable.TypeCode)) return;
            RemovePort(input);
            input = AddInput("value", "Result", variable.TypeCode);
        }

        protected internal override BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            context.Result = Get(context, input);
            // It has no control output, so it returns null.
            return null;
        }
    }
}
