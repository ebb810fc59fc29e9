using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// How rows are merged: per table, add the missing rows, remove the orphaned ones, update the matching ones (all fields or the chosen ones).
    /// In Replace mode every table is replaced as a whole
    /// </summary>
    [Serializable]
    public class BGMergeSettingsEntity : BGMergeSettingsA<BGMergeSettingsEntity.MetaSettings>
    {
        /// <summary>A controller (see ControllerType) implementing this is told about the merge</summary>
        public interface IMergeReceiver
        {
        }

        /// <summary>A controller implementing this is told about each row added</summary>
        public interface IAddMissingReceiver
        {
        }

        /// <summary>A controller implementing this is told about each row removed</summary>
        public interface IRemoveOrphanedReceiver
        {
        }

        /// <summary>A controller implementing this is told about each row updated</summary>
        public interface IUpdateMatchingReceiver
        {
        }

        /// <summary>A controller implementing this is told about each cell updated</summary>
        public interface IUpdateMatchingFieldReceiver
        {
        }

        /// <summary>A controller implementing this chooses the rows the save/load addon saves</summary>
        public interface ISaveLoadAddonSavedEntityFilter
        {
        }

        /// <summary>A controller implementing this converts the copied values</summary>
        public interface ICopyValueProcessor
        {
        }

        /// <summary>What is merged for one table</summary>
        [Serializable]
        public class MetaSettings : BGMergeSettingsTableA
        {
            [SerializeField] private bool addMissing;
            [SerializeField] private bool removeOrphaned;
            [SerializeField] private bool updateMatching;
            [SerializeField] private bool useIncludedFields;

            public bool AddMissing
            {
                get { return addMissing; }
                set { Set(ref addMissing, value); }
            }

            public bool RemoveOrphaned
            {
                get { return removeOrphaned; }
                set { Set(ref removeOrphaned, value); }
            }

            public bool UpdateMatching
            {
                get { return updateMatching; }
                set { Set(ref updateMatching, value); }
            }

            /// <summary>Whether only the chosen fields are updated (instead of all)</summary>
            public bool UseIncludedFields
            {
                get { return useIncludedFields; }
                set { Set(ref useIncludedFields, value); }
            }
        }

        [SerializeField] private string controllerType;

        /// <summary>Class of the controller told about the merge (see the receiver interfaces)</summary>
        public string ControllerType
        {
            get { return controllerType; }
            set
            {
                if (controllerType == value) return;
                controllerType = value;
                FireChange();
            }
        }

        /// <summary>Adds the table with the default flags</summary>
        public MetaSettings Ensure(BGId metaId, bool useIncludedFields)
        {
            return EnsureSettings(metaId, settings =>
            {
                settings.AddMissing = AddMissing;
                settings.RemoveOrphaned = RemoveOrphaned;
                settings.UpdateMatching = UpdateMatching;
                settings.UseIncludedFields = useIncludedFields;
            });
        }

        public bool IsMetaIncluded(BGId metaId)
        {
            if (Mode == BGMergeModeEnum.Replace) return true;
            var settings = GetSettings(metaId);
            return settings != null && (settings.AddMissing || settings.RemoveOrphaned || settings.UpdateMatching);
        }

        public bool IsUpdatingMatching(BGId metaId)
        {
            if (Mode == BGMergeModeEnum.Replace) return true;
            var settings = GetSettings(metaId);
            return settings != null && settings.UpdateMatching;
        }

        /// <summary>Whether the field's values are updated in the matching rows</summary>
        public bool IsFieldIncluded(BGField field)
        {
            if (Mode == BGMergeModeEnum.Replace) return true;
            if (!IsUpdatingMatching(field.MetaId)) return false;
            var settings = GetSettings(field.MetaId);
            return !settings.UseIncludedFields || settings.HasField(field.Id);
        }
    }
}
