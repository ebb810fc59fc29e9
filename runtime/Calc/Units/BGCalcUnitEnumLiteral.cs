/*
 * Produces a constant enum value chosen in the editor. The type setting holds an enum type name.
 * When it changes, OnVarChange resolves it and, for a new enum type, replaces both the value
 * setting and the output port with ones typed by that enum, then raises OnEnumTypeChange. Compute
 * returns the stored value.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A value of an enum: the first setting names the enum type, the second holds the value</summary>
    [BGCalcUnitDefinition("Literals/Enum literal")]
    public class BGCalcUnitEnumLiteral : BGCalcUnitInitializable
    {
        public const byte TypeVarId = 0;
        public const byte ValueVarId = 1;

        public event Action OnEnumTypeChange;

        public BGCalcPortI ResultPort
        {
            get { return OutValues.Count == 0 ? null : OutValues[0]; }
        }

        public override string Title
        {
            get { return "Enum literal"; }
        }

        public override void Init()
        {
            // Only the type setting is made here. The value setting and output appear once a name
            // resolves to an enum.
            SetVar(TypeVarId, BGCalcTypeCodeRegistry.String, "");
        }

        public override string GetPublicVarLabel(byte varId)
        {
            return varId == TypeVarId ? "Enum type" : varId == ValueVarId ? "Value" : null;
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            if (variable.Id != TypeVarId) return;
            var enumType = BGUtil.GetType((string)variable.Value);
            // A name that resolves to a non-enum type counts as no type.
            if (enumType != null && !enumType.IsEnum) enumType = null;
            // For the same enum as the current output, the port and the chosen value are kept. Two
            // nulls also match, so an unresolved name with no port does nothing.
            if (Equals((ResultPort?.TypeCode as BGCalcTypeCodeEnum)?.EnumType, enumType)) return;
            RemovePort(ResultPort);
            RemoveVar(ValueVarId);
            if (enumType != null)
            {
                var typeCode = new BGCalcTypeCodeEnum(enumType);
                SetVar(ValueVarId, typeCode, typeCode.DefaultValue);
                AddOutput("value", "Value", typeCode);
            }
            OnEnumTypeChange?.Invoke();
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI output)
        {
            return GetVar(ValueVarId).Value;
        }
    }
}
