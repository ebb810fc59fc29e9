using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>One run of a graph: what it runs for (row, GameObject), the variables' values and the result. Pooled: Get, then Return</summary>
    public class BGCalcFlowContext
    {
        private static readonly Stack<BGCalcFlowContext> pool = new Stack<BGCalcFlowContext>();

        private readonly Dictionary<byte, object> vars = new Dictionary<byte, object>();
        private readonly Dictionary<BGCalcPortI, object> outputs = new Dictionary<BGCalcPortI, object>();

        public BGCalcGraph Graph { get; set; }

        public BGCalcGraphTypeEnum GraphType { get; set; }

        public BGEntity CurrentEntity { get; set; }

        public GameObject CurrentGameObject { get; set; }

        internal object Result { get; set; }

        public static BGCalcFlowContext Get()
        {
            lock (pool)
            {
                return pool.Count > 0 ? pool.Pop() : new BGCalcFlowContext();
            }
        }

        public static void Return(BGCalcFlowContext context)
        {
            context.Graph = null;
            context.GraphType = default;
            context.CurrentEntity = null;
            context.CurrentGameObject = null;
            context.Result = null;
            context.vars.Clear();
            context.outputs.Clear();
            lock (pool)
            {
                pool.Push(context);
            }
        }

        /// <summary>The variable's value in this run (its graph value until it is set)</summary>
        public object GetVar(byte id)
        {
            if (vars.TryGetValue(id, out var value)) return value;
            var variable = Graph?.GetVars().GetVar(id);
            if (variable == null) throw new BGException("Variable with id {0} is not found", id);
            return variable.Value;
        }

        public void SetVar(byte id, object value)
        {
            vars[id] = value;
        }

        //the value an action unit gave to its output when it ran
        internal object GetOutput(BGCalcPortI output)
        {
            return outputs.TryGetValue(output, out var value) ? value : null;
        }

        internal void SetOutput(BGCalcPortI output, object value)
        {
            outputs[output] = value;
        }
    }
}
