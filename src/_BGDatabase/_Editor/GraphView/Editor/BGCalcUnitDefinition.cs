/*
 * Describes a node type that can be created from the search window: a unit type, a slash-separated
 * menu path and an optional factory delegate. AllUnitTypes scans every BGCalcUnitI implementation
 * once, keeps those with a non-hidden definition attribute and caches them. Providers build
 * further definitions through CreateDefinition. Create prefers the delegate and otherwise
 * instantiates the type.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcUnitDefinition
    {
        private static readonly Dictionary<string, BGCalcUnitDefinition> byPath = new Dictionary<string, BGCalcUnitDefinition>();

        private static List<BGCalcUnitDefinition> all = null;
        public static List<BGCalcUnitDefinition> AllUnitTypes
        {
            get
            {
                // A copy is returned on every call, so callers such as the search tree can append
                // provider definitions without changing the cache.
                if (all != null) return new List<BGCalcUnitDefinition>(all);

                all = new List<BGCalcUnitDefinition>();
                var unitTypes = BGUtil.GetAllImplementations(typeof(BGCalcUnitI));

                foreach (Type unitType in unitTypes)
                {
                    BGCalcUnitDefinition definition = GetDefinition(unitType);
                    if (definition != null) all.Add(definition);
                }

                return new List<BGCalcUnitDefinition>(all);
            }
        }

        private static BGCalcUnitDefinition GetDefinition(Type UnitType)
        {
            var attribute = BGUtil.GetAttribute<BGCalcUnitDefinitionAttribute>(UnitType, false);
            // Types without the attribute, or marked hidden, are left out of the built-in list.
            if (attribute == null || attribute.hidden) return null;
            return new BGCalcUnitDefinition(UnitType, attribute.name);

        }

        /// <summary>
        /// Optional factory used by Create; providers set it when their units need arguments at
        /// creation.
        /// </summary>
        public Func<BGCalcUnitI> CreateDelegate;
        
        private readonly Type unitType;
        private readonly string path;

        public Type UnitType => unitType;

        public string UnitPath => path;

        public string UnitName
        {
            get
            {
                // Example: path "Math/Add" gives UnitName "Add" and Folder "Math"; a path with no
                // slash gives null for both.
                int index = path.LastIndexOf('/');
                if (index == -1) return null;
                return path.Substring(index + 1, path.Length - index - 1);
            }
        }

        public string Folder
        {
            get
            {
                int index = path.LastIndexOf('/');
                if (index == -1) return null;
                return path.Substring(0, index);
            }
        }
        

        /// <summary>
        /// Throws on an empty path or a null type, so every definition has a path and a type to
        /// build from.
        /// </summary>
        private BGCalcUnitDefinition(Type UnitType, string path)
        {
            if(string.IsNullOrEmpty(path))throw new Exception(E.Misc.dL);
            
            unitType = UnitType ?? throw new Exception(E.Misc.dl);
            this.path = path;
        }

        public BGCalcUnitI Create()
        {
            // When a delegate is set, the parameterless Init below is skipped; the delegates shown
            // here call their own Init overloads with type codes or ids.
            if (CreateDelegate != null) return CreateDelegate();
            
            BGCalcUnitI result = (BGCalcUnitI) Activator.CreateInstance(unitType);
            
            if (result is BGCalcUnitInitializable initializable) initializable.Init();
            
            return result;
        }

        public override string ToString()=>UnitPath;

        public static BGCalcUnitDefinition CreateDefinition(Type unitType, string unitPath)=> new BGCalcUnitDefinition(unitType, unitPath);

    }

}
