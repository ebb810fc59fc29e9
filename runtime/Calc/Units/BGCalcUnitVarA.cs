/*
 * Base for units bound to one graph variable. Setting 0 holds the variable id as a byte and
 * setting 1 its type code. Subclasses rebuild their value port through OnTypeChange whenever
 * setting 1 changes.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A unit of one graph variable: its settings hold the variable's id and type</summary>
    public abstract class BGCalcUnitVarA : BGCalcUnitA
    {
        private const byte IdVarId = 0;
        private const byte TypeVarId = 1;

        public BGCalcVar GraphVar
        {
            // Resolved through the owning graph's variables. Gives null when the unit has no graph
            // or no byte id setting.
            get { return GetVar(IdVarId)?.Value is byte id ? Graph?.GetVars().GetVar(id) : null; }
        }

        protected byte VarId
        {
            get { return (byte)GetVar(IdVarId).Value; }
        }

        protected string VarName
        {
            // Shows "?" when the variable cannot be found.
            get { return GraphVar?.Name ?? "?"; }
        }

        public void Init(byte varId, BGCalcTypeCode typeCode)
        {
            SetVar(IdVarId, BGCalcTypeCodeRegistry.Byte, varId);
            SetVar(TypeVarId, typeCode, typeCode.DefaultValue);
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            if (variable.Id == TypeVarId) OnTypeChange(variable.TypeCode);
        }

        protected abstract void OnTypeChange(BGCalcTypeCode typeCode);
    }
}
