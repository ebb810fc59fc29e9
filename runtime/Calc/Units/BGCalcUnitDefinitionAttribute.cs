using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Lists a unit type in the graph editor's palette under this path</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BGCalcUnitDefinitionAttribute : Attribute
    {
        public readonly string name;
        public bool hidden;

        public BGCalcUnitDefinitionAttribute(string name)
        {
            this.name = name;
        }
    }
}
