using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A named variable of a graph; its value is the starting value of each run</summary>
    public class BGCalcVar : BGCalcVarA
    {
        private readonly BGCalcVarContainer container;
        private string name;
        private bool isPublic;

        internal BGCalcVar(BGCalcVarContainer container, byte id, string name, BGCalcTypeCode typeCode, object value, bool isPublic) : base(id, typeCode, value)
        {
            this.container = container;
            this.name = name;
            this.isPublic = isPublic;
        }

        public event Action OnValueChange;

        public string Name
        {
            get { return name; }
            set
            {
                if (name == value) return;
                container.CheckName(value);
                name = value;
                container.FireChange();
            }
        }

        /// <summary>Can be given per row (calculated fields)</summary>
        public bool IsPublic
        {
            get { return isPublic; }
            set
            {
                if (isPublic == value) return;
                isPublic = value;
                container.FireChange();
            }
        }

        public static BGCalcVar Create(BGCalcGraph graph, string name, BGCalcTypeCode typeCode)
        {
            var vars = graph.GetVars(true);
            return vars.Add(vars.NextId(), name, typeCode, typeCode.DefaultValue, false);
        }

        /// <summary>Adds a copy of this variable to the graph, with the same id or a new one, with this value or the type's default</summary>
        public BGCalcVar CloneTo(BGCalcGraph graph, bool keepId, bool copyValue)
        {
            return CloneTo(graph.GetVars(true), keepId, copyValue);
        }

        internal BGCalcVar CloneTo(BGCalcVarContainer target, bool keepId, bool copyValue)
        {
            return target.Add(keepId ? Id : target.NextId(), name, TypeCode, copyValue ? Value : TypeCode.DefaultValue, isPublic);
        }

        protected override void OnValueChanged()
        {
            OnValueChange?.Invoke();
            container.FireChange();
        }
    }
}
