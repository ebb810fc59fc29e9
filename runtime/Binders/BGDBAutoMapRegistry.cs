/*
 * Caches one BGDBAutoMapConfig per table id, class and base-type flag in a process-wide singleton,
 * so the reflection scan in that constructor runs only on the first request. Invalidate drops the
 * whole cache, and the next request rebuilds.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>Keeps the auto mappings (BGDBAutoMapConfig) once built</summary>
    public class BGDBAutoMapRegistry
    {
        public static readonly BGDBAutoMapRegistry Instance = new BGDBAutoMapRegistry();

        private readonly Dictionary<Tuple<BGId, Type, bool>, BGDBAutoMapConfig> configs = new Dictionary<Tuple<BGId, Type, bool>, BGDBAutoMapConfig>();

        private BGDBAutoMapRegistry()
        {
        }

        public BGDBAutoMapConfig GetAutoMappedConfig(BGMetaEntity meta, Type type, bool includeBaseTypes)
        {
            // The flag is part of the key because the same class yields different mappings with
            // and without its base types.
            var key = Tuple.Create(meta.Id, type, includeBaseTypes);
            if (!configs.TryGetValue(key, out var config)) configs[key] = config = new BGDBAutoMapConfig(meta, type, includeBaseTypes);
            return config;
        }

        /// <summary>Forgets the mappings (after the tables or the classes change)</summary>
        public void Invalidate()
        {
            configs.Clear();
        }
    }
}
