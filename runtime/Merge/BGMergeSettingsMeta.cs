using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// How the structure (tables and fields) is merged: add the missing ones, remove the orphaned ones, update the matching ones
    /// (the chosen tables, whole or by the chosen fields). In Override mode the structure is taken as a whole
    /// </summary>
    [Serializable]
    public class BGMergeSettingsMeta : BGMergeSettingsA<BGMergeSettingsMeta.MetaSettings>
    {
        /// <summary>What is merged for one table</summary>
        [Serializable]
        public class MetaSettings : BGMergeSettingsTableA
        {
            [SerializeField] private bool included;

            /// <summary>Whether the whole table takes part (not only the chosen fields)</summary>
            public bool Included
            {
                get { return included; }
                set { Set(ref included, value); }
            }
        }

        /// <summary>Whether any change is merged at all</summary>
        public bool HasAny
        {
            get { return AddMissing || RemoveOrphaned || UpdateMatching; }
        }

        public MetaSettings Ensure(BGId metaId)
        {
            return EnsureSettings(metaId, null);
        }

        public bool IsMetaIncluded(BGId metaId)
        {
            if (Mode == BGMergeModeEnum.Override) return true;
            var settings = GetSettings(metaId);
            return settings != null && settings.Included;
        }

        public bool IsFieldIncluded(BGField field)
        {
            if (Mode == BGMergeModeEnum.Override) return true;
            var settings = GetSettings(field.MetaId);
            return settings != null && (settings.Included || settings.HasField(field.Id));
        }
    }
}
