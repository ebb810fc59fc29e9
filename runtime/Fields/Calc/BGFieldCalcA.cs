/*
 * Computes each row's value by running a formula instead of storing it. The stored per-row
 * BGFieldCalcValue supplies either the row's own graph or the row's values for the field graph's
 * variables. Reads go through Calculate, which takes a pooled flow context, loads the row and its
 * variables, and executes the graph; writes through the indexer always throw. The field's graph is
 * saved in its JSON config and the rows' data in the stored-value text, and subclasses add
 * settings through WriteSettings and ReadSettings.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A field whose values are computed by a formula: the row's own formula if it has one, otherwise the field's formula (Graph) run with
    /// the row's values of its public variables. It stores the rows' formulas and variable values only.
    /// </summary>
    public abstract class BGFieldCalcA<T> : BGFieldStoredA<T, BGFieldCalcValue>, BGFieldCalcI
    {
        private BGCalcGraph graph;

        protected BGFieldCalcA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldCalcA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public override bool ReadOnly
        {
            get { return true; }
        }

        /// <summary>The field's formula, null if it has none</summary>
        public BGCalcGraph Graph
        {
            get { return graph; }
            set
            {
                // The old graph is unsubscribed before the new one is hooked, so edits to a
                // replaced formula no longer raise structure changes on this field.
                if (graph == value) return;
                if (graph != null) graph.OnAnyChange -= FireStructureChange;
                graph = value;
                if (graph != null) graph.OnAnyChange += FireStructureChange;
                FireStructureChange();
            }
        }

        /// <summary>The type code of the formulas' result</summary>
        public virtual BGCalcTypeCode ResultCode
        {
            // Looks the result type up from T in the registry, e.g. int for BGFieldCalcInt.
            get { return BGCalcTypeCodeRegistry.Get(typeof(T)); }
        }

        /// <summary>The kind of graph the formulas are</summary>
        protected virtual BGCalcGraphTypeEnum GraphType
        {
            get { return BGCalcGraphTypeEnum.Normal; }
        }

        /// <summary>The computed value (default if there is no formula)</summary>
        public override T this[int entityIndex]
        {
            get { return Calculate(Meta[entityIndex]); }
            set { throw new BGException("Field [{0}] is calculated: its values can not be set", FullName); }
        }

        public T this[BGId entityId]
        {
            get
            {
                var entity = Meta.GetEntity(entityId);
                // An unknown id throws instead of computing a value for a missing row.
                BGException.ThrowIf(entity == null, "Table [{0}] has no row with id [{1}]", Meta.Name, entityId);
                return Calculate(entity);
            }
        }

        public override void FromString(int entityIndex, string value)
        {
            // Unlike StoredFromString, this ties the parsed value to its row, so later edits of
            // the row's formula or variables fire value changes.
            SetStoredValue(entityIndex, value == null ? null : BGFieldCalcValue.FromText(this, Meta[entityIndex], value));
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(WriteSettings(new CalcSettings { Graph = graph?.ToJsonString() }));
        }

        public override void ConfigFromString(string config)
        {
            // An empty config loads as no graph with default settings.
            var settings = string.IsNullOrEmpty(config) ? new CalcSettings() : JsonUtility.FromJson<CalcSettings>(config);
            BGCalcGraph loaded = null;
            if (!string.IsNullOrEmpty(settings.Graph))
            {
                loaded = BGCalcGraph.ExistingGraph();
                loaded.FromJsonString(settings.Graph);
            }
            if (graph != null) graph.OnAnyChange -= FireStructureChange;
            graph = loaded;
            if (graph != null) graph.OnAnyChange += FireStructureChange;
            ReadSettings(settings);
        }

        protected virtual CalcSettings WriteSettings(CalcSettings settings)
        {
            return settings;
        }

        protected virtual void ReadSettings(CalcSettings settings)
        {
        }

        /// <summary>Runs the formula for the row</summary>
        protected virtual T Calculate(BGEntity entity)
        {
            var stored = GetStoredValue(entity.Index);
            // The row's own formula wins over the field's; with neither, the result is default.
            var formula = stored?.Graph ?? graph;
            if (formula == null) return default;
            var context = BGCalcFlowContext.Get();
            try
            {
                context.CurrentEntity = entity;
                context.GraphType = GraphType;
                // Row variable values are applied only when the row has no formula of its own and
                // the field's formula runs.
                var rowVars = stored?.Graph == null ? stored?.GetVars() : null;
                if (rowVars != null)
                {
                    foreach (var variable in rowVars.Variables) context.SetVar(variable.Id, variable.Value);
                }
                return formula.Execute<T>(context);
            }
            finally
            {
                // The context goes back to the pool even when execution throws.
                BGCalcFlowContext.Return(context);
            }
        }

        protected override T FromStored(BGFieldCalcValue value)
        {
            // Values depend on the row and not only on the stored data, so conversion from the
            // stored form is refused.
            throw new BGException("Field [{0}]: calculated values are computed by row", FullName);
        }

        protected override BGFieldCalcValue ToStored(T value)
        {
            throw new BGException("Field [{0}] is calculated: its values can not be set", FullName);
        }

        protected override string StoredToString(BGFieldCalcValue value)
        {
            // A row with no formula and no variable values saves as null text.
            return value.IsEmpty ? null : value.ToText();
        }

        protected override BGFieldCalcValue StoredFromString(string value)
        {
            // A value parsed here has no row, so its OnVarsChange fires nothing.
            return BGFieldCalcValue.FromText(this, null, value);
        }

        /// <summary>Settings of calculated fields</summary>
        [Serializable]
        protected class CalcSettings
        {
            public string Graph;
            public string CustomFormat;
        }
    }
}
