/*
 * Outputs a constant typed into its single setting. Init chooses the type and starts the value at
 * that type's default. OnVarChange keeps one output port of that type.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A typed-in value; its setting holds the value and its type</summary>
    public class BGCalcUnitLiteral : BGCalcUnitA
    {
        private const byte ValueVarId = 0;

        private BGCalcValueOutputI output;

        public override string Title
        {
            get { return output == null ? "Literal" : output.TypeCode.Name + " literal"; }
        }

        public void Init(BGCalcTypeCode typeCode)
        {
            SetVar(ValueVarId, typeCode, typeCode.DefaultValue);
        }

        public override string GetPublicVarLabel(byte varId)
        {
            return varId == ValueVarId ? "Value" : null;
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            // A change of value alone keeps the existing port. Only a new type code replaces it.
            if (output != null && output.TypeCode.Equals(variable.TypeCode)) return;
            RemovePort(output);
            output = AddOutput("value", "Value", variable.TypeCode);
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI port)
        {
            // The value is read from the setting on each call, so edits take effect on the next
            // run.
            return GetVar(ValueVarId).Value;
        }
    }
}
