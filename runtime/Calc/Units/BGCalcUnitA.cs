/*
 * Holds a unit's four port lists and its settings, and gives subclasses helpers to build ports and
 * to read inputs during a run. Subclasses add ports with AddInControl, AddOutControl, AddInput and
 * AddOutput, and can change or remove them when a setting changes; the settings container is only
 * created when it is first needed. While running, a unit reads an input with Get, which calls the
 * linked unit's Compute or falls back to the input's default value, so values are pulled on demand
 * rather than pushed. Changes to position, links and default values are reported to the owning
 * graph through FireChange.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Base of the units. A unit's state is its settings (lite variables), its position, its inputs' default values and links;
    /// its ports follow its settings. A run calls Run on the units reached by control links and Compute on the units whose outputs are read
    /// </summary>
    public abstract class BGCalcUnitA : BGCalcUnitI
    {
        private readonly List<BGCalcPortI> inControls = new List<BGCalcPortI>();
        private readonly List<BGCalcControlOutputI> outControls = new List<BGCalcControlOutputI>();
        private readonly List<BGCalcValueInputI> inValues = new List<BGCalcValueInputI>();
        private readonly List<BGCalcValueOutputI> outValues = new List<BGCalcValueOutputI>();
        /// <summary>
        /// Created lazily by GetVars(true); null means the unit has no settings.
        /// </summary>
        private BGCalcVarLiteContainer vars;
        private Vector2 position;

        public BGCalcGraph Graph { get; internal set; }

        public virtual string Title
        {
            // E.g. a class named BGCalcUnitAdd shows as "Add".
            get { return GetType().Name.Replace("BGCalcUnit", ""); }
        }

        public Vector2 Position
        {
            get { return position; }
            set
            {
                // Setting the same position again reports no change.
                if (position == value) return;
                position = value;
                FireChange();
            }
        }

        public List<BGCalcPortI> InControls
        {
            get { return inControls; }
        }

        public List<BGCalcControlOutputI> OutControls
        {
            get { return outControls; }
        }

        public List<BGCalcValueInputI> InValues
        {
            get { return inValues; }
        }

        public List<BGCalcValueOutputI> OutValues
        {
            get { return outValues; }
        }

        public List<BGCalcPortI> Ports
        {
            get
            {
                // A new list is built on each call, in the order: control inputs, value inputs,
                // control outputs, value outputs; adding to it does not add ports to the unit.
                var result = new List<BGCalcPortI>(inControls);
                result.AddRange(inValues);
                result.AddRange(outControls);
                result.AddRange(outValues);
                return result;
            }
        }

        public BGCalcPortI FindPort(string id)
        {
            // Ports are searched in the order Ports builds, so with duplicate ids the first one
            // wins; control inputs all have the id "in" and control outputs "out".
            return Ports.Find(port => port.Id == id);
        }

        public BGCalcVarLiteContainer GetVars(bool createIfMissing)
        {
            // A unit without settings returns null here when createIfMissing is false; the saver
            // checks for that.
            if (vars == null && createIfMissing) vars = new BGCalcVarLiteContainer(this);
            return vars;
        }

        public BGCalcVarLite GetVar(byte id)
        {
            return vars?.GetVar(id);
        }

        public virtual string GetPublicVarLabel(byte varId)
        {
            return null;
        }

        //================================ for the units
        protected BGCalcVarLite SetVar(byte id, BGCalcTypeCode typeCode, object value)
        {
            return GetVars(true).Set(id, typeCode, value);
        }

        protected void RemoveVar(byte id)
        {
            vars?.Remove(id);
        }

        protected BGCalcPortI AddInControl()
        {
            // Control ports get a fixed id and an empty name.
            var port = new BGCalcControlInput(this, "in", "");
            inControls.Add(port);
            return port;
        }

        protected BGCalcControlOutputI AddOutControl()
        {
            var port = new BGCalcControlOutput(this, "out", "");
            outControls.Add(port);
            return port;
        }

        protected BGCalcValueInputI NewInput(string id, string name, BGCalcTypeCode typeCode)
        {
            return new BGCalcValueInput(this, id, name, typeCode);
        }

        protected BGCalcValueInputI AddInput(string id, string name, BGCalcTypeCode typeCode, int index = -1)
        {
            var port = NewInput(id, name, typeCode);
            // A negative index appends; otherwise the input is inserted at that position, e.g.
            // index 0 puts it before existing inputs, which also changes FindPort order and the
            // order in which defaults are saved.
            inValues.Insert(index < 0 ? inValues.Count : index, port);
            return port;
        }

        protected BGCalcValueOutputI AddOutput(string id, string name, BGCalcTypeCode typeCode)
        {
            var port = new BGCalcValueOutput(this, id, name, typeCode);
            outValues.Add(port);
            return port;
        }

        /// <summary>Unlinks the port and takes it off the unit</summary>
        protected void RemovePort(BGCalcPortI port)
        {
            if (port == null) return;
            ((BGCalcPortA)port).DisconnectAll();
            inValues.Remove(port as BGCalcValueInputI);
            outValues.Remove(port as BGCalcValueOutputI);
        }

        protected static object Get(BGCalcFlowContext context, BGCalcValueInputI input)
        {
            // Casts to the concrete port, so only inputs created by this class can be read here.
            return ((BGCalcValueInput)input).GetValue(context);
        }

        protected static T Get<T>(BGCalcFlowContext context, BGCalcValueInputI input)
        {
            // The value already has the port's type, so T must match it; e.g. Get<int> on a float
            // input throws InvalidCastException when unboxing.
            return (T)Get(context, input);
        }

        protected static T NotNull<T>(T value, string what) where T : class
        {
            // The label goes into the message, e.g. what = "Table" gives "Table is not set".
            if (value == null) throw new BGException("{0} is not set", what);
            return value;
        }

        /// <summary>A setting changed (or was added)</summary>
        protected internal virtual void OnVarChange(BGCalcVarLite variable)
        {
        }

        /// <summary>Runs the unit reached by a control link; returns the control output to go on with (null: stop)</summary>
        protected internal virtual BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            // The base stops the flow; units reached by control links override this.
            return null;
        }

        /// <summary>The value of an output</summary>
        protected internal virtual object Compute(BGCalcFlowContext context, BGCalcValueOutputI output)
        {
            // Units with value outputs must override this; the base throws for any output.
            throw new BGException("Unit {0} has no value {1}", Title, output.Name);
        }

        internal void FireChange()
        {
            // A unit that has not been added to a graph reports nothing.
            Graph?.FireChange();
        }

        public override string ToString()
        {
            return Title;
        }
    }
}
