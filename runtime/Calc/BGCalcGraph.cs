/*
 * Holds the units of a visual formula, fires OnAnyChange after edits and runs the formula. Edits
 * go through AddUnit, RemoveUnit and Clear. They call FireChange, and Batch groups nested edits so
 * listeners hear only one event. Execute starts at the start unit's first control output and
 * repeatedly runs the unit linked to the current output, storing nothing but the step count. Units
 * write the result into the shared BGCalcFlowContext. Save and load delegate to BGCalcSaverString
 * and BGCalcLoaderString, and the byte forms are the UTF-8 encoding of that string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A visual formula: units joined by links. A run starts at the start unit and follows the control links; a unit reads its inputs
    /// by computing the linked outputs. Saved as a string (BGCalcSaverString)
    /// </summary>
    public class BGCalcGraph : BGCalcVarsOwnerI
    {
        /// <summary>
        /// A run that takes more than this many unit steps is stopped, so a control loop throws
        /// instead of hanging.
        /// </summary>
        private const int MaxSteps = 100000;

        private readonly List<BGCalcUnitA> units = new List<BGCalcUnitA>();
        private readonly BGCalcVarContainer vars;
        /// <summary>
        /// batchLevel counts the nested Batch calls in progress, and changedInBatch records whether
        /// FireChange was called during them.
        /// </summary>
        private int batchLevel;
        private bool changedInBatch;

        private BGCalcGraph()
        {
            vars = new BGCalcVarContainer(this);
        }

        public event Action OnAnyChange;

        public int UnitsCount
        {
            get { return units.Count; }
        }

        public BGCalcUnitGraphStart StartUnit
        {
            // The first start unit in the list, or null when there is none.
            get { return (BGCalcUnitGraphStart)units.Find(unit => unit is BGCalcUnitGraphStart); }
        }

        /// <summary>A graph with its start unit, linked to a set result unit if the graph has a result type</summary>
        public static BGCalcGraph NewGraph(BGCalcTypeCode resultCode)
        {
            var graph = new BGCalcGraph();
            var start = new BGCalcUnitGraphStart();
            graph.AddUnit(start);
            // A null result code gives a graph holding only the start unit.
            if (resultCode == null) return graph;
            var setResult = new BGCalcUnitSetResult { Position = new Vector2(200, 0) };
            setResult.Init(resultCode);
            graph.AddUnit(setResult);
            // The start's first control output is linked to the set result unit, so a new graph
            // sets its result as soon as it runs.
            start.OutControls[0].Connect(setResult.InControls[0]);
            return graph;
        }

        /// <summary>An empty graph to load into</summary>
        public static BGCalcGraph ExistingGraph()
        {
            return new BGCalcGraph();
        }

        //================================ units
        /// <summary>Lets the unit see this graph (its variables) without adding it</summary>
        public void Init(BGCalcUnitI unit)
        {
            ((BGCalcUnitA)unit).Graph = this;
        }

        public void AddUnit(BGCalcUnitI unit)
        {
            var unitA = (BGCalcUnitA)unit;
            // Adding a unit that is already present does nothing and fires no change.
            if (units.Contains(unitA)) return;
            // A graph holds at most 255 units; adding the 256th throws.
            BGException.ThrowIf(units.Count >= byte.MaxValue, "Too many units: max {0}", byte.MaxValue);
            unitA.Graph = this;
            units.Add(unitA);
            FireChange();
        }

        public void RemoveUnit(BGCalcUnitI unit)
        {
            var unitA = (BGCalcUnitA)unit;
            if (!units.Contains(unitA)) return;
            // Ports are disconnected before the unit leaves the list, so no other unit keeps a
            // link to it. The batch fires one change for all the disconnects and the removal.
            Batch(() =>
            {
                foreach (var port in unitA.Ports) ((BGCalcPortA)port).DisconnectAll();
                units.Remove(unitA);
                FireChange();
            });
            unitA.Graph = null;
        }

        public void RemoveUnits(List<BGCalcUnitI> toRemove)
        {
            Batch(() =>
            {
                // Each RemoveUnit opens its own nested batch, so removing three units fires
                // OnAnyChange once, when this outer batch ends.
                foreach (var unit in toRemove) RemoveUnit(unit);
            });
        }

        public void ForEachUnit(Action<BGCalcUnitI> action, Predicate<BGCalcUnitI> filter = null)
        {
            // The loop runs over a copy of the list, so the action may add or remove units.
            foreach (var unit in units.ToArray())
            {
                if (filter == null || filter(unit)) action(unit);
            }
        }

        public List<BGCalcUnitI> FindUnits(Predicate<BGCalcUnitI> filter, List<BGCalcUnitI> result)
        {
            // A list that is passed in is cleared and reused; otherwise a new one is made.
            result = result ?? new List<BGCalcUnitI>();
            result.Clear();
            ForEachUnit(result.Add, filter);
            return result;
        }

        /// <summary>Removes all units and variables</summary>
        public void Clear()
        {
            Batch(() =>
            {
                // The units are detached from the graph but their ports are not disconnected.
                foreach (var unit in units) unit.Graph = null;
                units.Clear();
                vars.Clear();
                FireChange();
            });
        }

        //================================ variables
        public BGCalcVarContainer GetVars(bool createIfMissing = false)
        {
            return vars;
        }

        public void OnVarsChange()
        {
            FireChange();
        }

        //================================ changes
        /// <summary>Runs the action firing OnAnyChange once at its end (if anything changed, or always if fireAlways)</summary>
        public void Batch(Action action, bool fireAlways = false)
        {
            batchLevel++;
            try
            {
                action();
            }
            finally
            {
                batchLevel--;
                // Only the outermost batch fires the event. A fireAlways flag on a nested batch is
                // ignored because batchLevel is not yet 0. The finally block also fires after an
                // exception if something had changed.
                if (batchLevel == 0 && (changedInBatch || fireAlways))
                {
                    changedInBatch = false;
                    OnAnyChange?.Invoke();
                }
            }
        }

        internal void FireChange()
        {
            // Inside a batch the change is only recorded; outside one, listeners are told at once.
            if (batchLevel > 0) changedInBatch = true;
            else OnAnyChange?.Invoke();
        }

        //================================ run
        /// <summary>Runs the graph; returns the value given to its set result unit (null if none ran)</summary>
        public object Execute(BGCalcFlowContext context)
        {
            context.Graph = this;
            // Result is reset so a value left from an earlier run of the same context is not
            // returned.
            context.Result = null;
            var start = StartUnit;
            if (start == null) throw new BGException("The graph has no start unit");
            // The start unit itself is not run; the run begins with the unit linked to its first
            // control output.
            var next = start.OutControls[0].ConnectedPort;
            var steps = 0;
            while (next != null)
            {
                if (++steps > MaxSteps) throw new BGException("The graph runs more than {0} steps: is there a loop?", MaxSteps);
                // Run returns the control output to follow, or null. Its linked port names the
                // next unit, and a missing link ends the run.
                var output = ((BGCalcPortA)next).UnitA.Run(context);
                next = output?.ConnectedPort;
            }
            return context.Result;
        }

        public T Execute<T>(BGCalcFlowContext context)
        {
            return (T)BGCalcTypeCode.ConvertTo(Execute(context), typeof(T));
        }

        //================================ save and load
        public string ToJsonString()
        {
            return new BGCalcSaverString(this).Save();
        }

        public void FromJsonString(string content)
        {
            new BGCalcLoaderString().Load(this, content);
        }

        public byte[] ToBytes()
        {
            return Encoding.UTF8.GetBytes(ToJsonString());
        }

        public void FromBytes(ArraySegment<byte> content)
        {
            // Only the segment's own range, from Offset for Count bytes, is decoded as UTF-8.
            FromJsonString(Encoding.UTF8.GetString(content.Array, content.Offset, content.Count));
        }
    }
}
