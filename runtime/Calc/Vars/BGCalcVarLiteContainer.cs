/*
 * Holds a unit's settings by byte id and routes each value change to the unit. OnChange first
 * calls the unit's OnVarChange, which may rebuild its ports, and then FireChange. Set updates an
 * existing setting in place, or builds a new one when the setting is missing or its type differs.
 * CloneTo replays every setting through Set on the target unit.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>The settings of a unit</summary>
    public class BGCalcVarLiteContainer
    {
        private readonly BGCalcUnitA unit;
        private readonly List<BGCalcVarLite> variables = new List<BGCalcVarLite>();

        internal BGCalcVarLiteContainer(BGCalcUnitA unit)
        {
            this.unit = unit;
        }

        public int Count
        {
            get { return variables.Count; }
        }

        public List<BGCalcVarLite> Variables
        {
            get { return variables; }
        }

        /// <summary>Gives the unit the same settings (its ports follow them)</summary>
        public void CloneTo(BGCalcUnitI target)
        {
            var targetVars = ((BGCalcUnitA)target).GetVars(true);
            foreach (var variable in variables) targetVars.Set(variable.Id, variable.TypeCode, variable.Value);
        }

        internal BGCalcVarLite GetVar(byte id)
        {
            return variables.Find(variable => variable.Id == id);
        }

        /// <summary>Sets the value; a new type replaces the variable</summary>
        internal BGCalcVarLite Set(byte id, BGCalcTypeCode typeCode, object value)
        {
            var variable = GetVar(id);
            // Same type: the Value setter calls OnChange only if the value actually differs.
            if (variable != null && variable.TypeCode.Equals(typeCode))
            {
                variable.Value = value;
                return variable;
            }
            // A replacement keeps the old position, so the order of settings stays stable.
            // Example: retyping the second of three settings reinserts it at index 1.
            var index = variable == null ? variables.Count : variables.IndexOf(variable);
            if (variable != null) variables.RemoveAt(index);
            variable = new BGCalcVarLite(this, id, typeCode, value);
            variables.Insert(index, variable);
            OnChange(variable);
            return variable;
        }

        internal void Remove(byte id)
        {
            if (variables.RemoveAll(variable => variable.Id == id) > 0) unit.FireChange();
        }

        internal void OnChange(BGCalcVarLite variable)
        {
            unit.OnVarChange(variable);
            unit.FireChange();
        }
    }
}
