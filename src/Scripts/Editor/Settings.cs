/*
 * Represents one sync job as serializable data: its identity and name, job type, linked data
 * source id, action type, and entity and meta merge settings. Change events from both merge
 * settings objects are forwarded to BGSettingsEditor.FireChange. The constructor subscribes the
 * two top-level objects, and OnAfterDeserialize subscribes each nested setting after load.
 * IsExportImportAllowed combines the action type with the linked data source's permissions when
 * that source can be found.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [Serializable]
    public class BGSyncModel: BGObjectWithNameI, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Each new instance gets a fresh id string, which a loaded value overwrites during
        /// deserialization.
        /// </summary>
        public string SyncId = BGId.NewId.ToString();
        public string JobType;
        public bool UpdateIdsOnImport = true;
        public string Settings;
        public string SyncName;
        public string DataSourceId;
        public bool TransferRowsOrder;
        public bool PrintWarnings;

        /// <summary>
        /// Log, LastRunTime and WarningCount are auto-properties, which Unity's field serializer
        /// does not store, so they hold run-time values only.
        /// </summary>
        public string Log { get; set; }
        
        public string LastRunTime { get; set; }
        
        public int WarningCount { get; set; }

        public BGDataSource.ActionsTypeEnum ActionsType;
        
        public BGMergeSettingsEntity SettingsEntity = new BGMergeSettingsEntity();
        public BGMergeSettingsMeta SettingsMeta = new BGMergeSettingsMeta();

        public BGSyncModel()
        {
            SettingsEntity.OnChange += FireChangeEvent;
            SettingsMeta.OnChange += FireChangeEvent;
        }

        private void FireChangeEvent()
        {
            BGSettingsEditor.FireChange();
        }

        public string Name => SyncName;
        /// <summary>
        /// Builds a new BGId from SyncId on every access.
        /// </summary>
        public BGId Id => new BGId(SyncId);

        public override string ToString()
        {
            return SyncName + @" : " + JobType;
        }

        /// <summary>
        /// The action type alone decides the result when DataSourceId does not parse, when no data
        /// source has that id, or when the found source has no DataSource. Otherwise both the
        /// source's permission and the action type must allow the direction.
        /// </summary>
        public void IsExportImportAllowed(out bool exportAllowed,  out bool importAllowed)
        {
            var id = DataSourceId;
            if (BGId.TryParse(id, out var parsed))
            {
                var dataSource = BGSettingsEditor.Model.FindDataSource(parsed);
                if (dataSource?.DataSource != null)
                {
                    exportAllowed = dataSource.DataSource.IsExportAllowed && BGDataSource.ExportAllowed(ActionsType);
                    importAllowed = dataSource.DataSource.IsImportAllowed && BGDataSource.ImportAllowed(ActionsType);
                }
                else
                {
                    exportAllowed = BGDataSource.ExportAllowed(ActionsType);
                    importAllowed = BGDataSource.ImportAllowed(ActionsType);
                }
            }
            else
            {
                exportAllowed = BGDataSource.ExportAllowed(ActionsType);
                importAllowed = BGDataSource.ImportAllowed(ActionsType);
            }


            
        }

        public void OnBeforeSerialize()
        {
        }

        /// <summary>
        /// Subscribes each nested setting's change event after load. The handlers the constructor
        /// added to the two top-level objects remain in place as well.
        /// </summary>
        public void OnAfterDeserialize()
        {
            SettingsEntity.ForEachSetting(settings => settings.OnChange += FireChangeEvent);
            SettingsMeta.ForEachSetting(settings => settings.OnChange += FireChangeEvent);
        }
    }
}
