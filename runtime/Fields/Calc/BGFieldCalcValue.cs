/*
 * Holds a calculated field's per-row data: either a formula that belongs to the row, or the row's
 * values for the field formula's variables. A change to either calls OnVarsChange, which fires a
 * value change on the owning field for the row, but only when the value is bound to a live row.
 * ToText and FromText save and restore both parts as JSON, with each variable packed into one list
 * string of id, type key, name and value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>What a calculated field stores for a row: the row's own formula, or values of the field formula's public variables for this row</summary>
    public class BGFieldCalcValue : BGCalcVarsOwnerI
    {
        private readonly BGField field;
        /// <summary>
        /// Null when the value was parsed without a row; such a value never fires value changes.
        /// </summary>
        private readonly BGEntity entity;
        private BGCalcVarContainer vars;
        private BGCalcGraph graph;

        public BGFieldCalcValue(BGField field, BGEntity entity)
        {
            this.field = field;
            this.entity = entity;
        }

        /// <summary>The row's own formula (null: the field's formula is used)</summary>
        public BGCalcGraph Graph
        {
            get { return graph; }
            set
            {
                // Swapping formulas moves the change subscription to the new graph, then fires
                // once for the swap itself.
                if (graph == value) return;
                if (graph != null) graph.OnAnyChange -= OnVarsChange;
                graph = value;
                if (graph != null) graph.OnAnyChange += OnVarsChange;
                OnVarsChange();
            }
        }

        public bool IsEmpty
        {
            get { return graph == null && (vars == null || vars.Count == 0); }
        }

        /// <summary>The row's value of the variable, null if the row has none</summary>
        public BGCalcVar GetVar(byte id)
        {
            return vars?.GetVar(id);
        }

        /// <summary>Gives the row a value of the field formula's variable</summary>
        public void SetVar(byte id, object value)
        {
            var existing = GetVar(id);
            if (existing != null)
            {
                existing.Value = value;
                return;
            }
            // A new row variable must match a variable of the field's formula by id, and its name
            // and type code are copied from there. A missing formula or an unknown id throws.
            var formulaVar = ((BGFieldCalcI)field).Graph?.GetVars(true).GetVar(id);
            BGException.ThrowIf(formulaVar == null, "Field [{0}] has no variable with id {1}", field.FullName, id);
            GetVars(true).Add(id, formulaVar.Name, formulaVar.TypeCode, value, true);
        }

        public void RemoveVar(byte id)
        {
            vars?.RemoveVar(id);
        }

        public BGCalcVarContainer GetVars(bool createIfMissing = false)
        {
            if (vars == null && createIfMissing) vars = new BGCalcVarContainer(this);
            return vars;
        }

        public void OnVarsChange()
        {
            // Deleted rows are skipped, so late edits report no changes for them.
            if (entity != null && !entity.IsDeleted) field.FireValueChanged(entity);
        }

        /// <summary>The row's formula and variable values as text: JSON with the formula's JSON and one "id|type|name|value" entry per variable</summary>
        internal string ToText()
        {
            var saved = new Saved { Graph = graph?.ToJsonString(), Vars = new List<string>() };
            if (vars != null)
            {
                foreach (var variable in vars.Variables)
                {
                    // Each entry packs four strings: the id, e.g. 3 becomes "3" in invariant
                    // culture, then the type key, the name and the value as text.
                    saved.Vars.Add(BGFieldConvert.ListToString(new List<string>
                    {
                        variable.Id.ToString(CultureInfo.InvariantCulture), BGCalcTypeCodeRegistry.ToKey(variable.TypeCode), variable.Name,
                        variable.TypeCode.ValueToString(variable.Value)
                    }));
                }
            }
            return JsonUtility.ToJson(saved);
        }

        internal static BGFieldCalcValue FromText(BGField field, BGEntity entity, string text)
        {
            var saved = JsonUtility.FromJson<Saved>(text);
            var result = new BGFieldCalcValue(field, entity);
            if (!string.IsNullOrEmpty(saved.Graph))
            {
                result.graph = BGCalcGraph.ExistingGraph();
                result.graph.FromJsonString(saved.Graph);
                // Sets and subscribes the private field directly, bypassing the Graph setter so
                // that loading fires no value change.
                result.graph.OnAnyChange += result.OnVarsChange;
            }
            if (saved.Vars == null) return result;
            foreach (var entry in saved.Vars)
            {
                var parts = BGFieldConvert.ListFromString<string>(entry);
                var typeCode = BGCalcTypeCodeRegistry.FromKey(parts[1]);
                // Entries are read by position, in the order ToText wrote them; ids parse as
                // bytes, so they range from 0 to 255.
                result.GetVars(true).Add(byte.Parse(parts[0], CultureInfo.InvariantCulture), parts[2], typeCode, typeCode.ValueFromString(parts[3]), true);
            }
            return result;
        }

        [Serializable]
        private class Saved
        {
            public string Graph;
            public List<string> Vars;
        }
    }
}
