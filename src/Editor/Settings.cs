/*
 * Holds the serializable editor settings for the database editor: window sizes, panel and column
 * widths, code generation models, merge and backup values, sync jobs, data sources and a map of
 * per-table configuration keyed by meta id. Per-table getters read through GetMetaTableConfig and
 * return a fallback when the table has no entry. Setters go through EnsureTableConfig, which
 * creates the entry on first write, and many of them then call BGSettingsEditor.FireChange.
 * Hidden, ordered and pinned column lists go either to the table config itself or to its active
 * column preset. BeforeSave prunes entries for metas that BGRepo.I no longer has, and
 * OnAfterDeserialize moves the older HiddenFields data into HiddenColumns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using static System.String;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Public fields are the persisted state, and the ISerializationCallbackReceiver hooks let the
    /// model migrate stored data right after it is loaded.
    /// </summary>
    [Serializable]
    public class BGSettingsEditorModel : BGEditorSettingsI, ISerializationCallbackReceiver
    {

        public bool InjectScriptableObjects;
        public bool SODetailedLog;
        public bool DoNotIncludeSettings;
        
        public BGSettingsEditorModel.ViewModeEnum SyncViewMode;
        public BGSettingsEditorModel.ViewModeEnum DataSourcesViewMode;

        public enum ViewModeEnum
        {
            List, Tree
        }

        /// <summary>
        /// The initializer only applies to a freshly created model, because a value loaded by
        /// deserialization overwrites it.
        /// </summary>
        public string Version = BGUtil.Version;
        
        #region Size
        
        public float SRWidth = 600f; 
        /// <summary>
        /// The getter reports at least SRWidthMin even if a smaller value was stored. The setter
        /// ignores near-equal values, clamps between the minimum and the current screen width, then
        /// fires a change. Example: 500 becomes 600, and 5000 on a 1920-wide screen becomes 1920.
        /// If the screen is narrower than the minimum, the stored value can fall below 600, but the
        /// getter still returns 600.
        /// </summary>
        public float SRWidthProp
        {
            get { return Math.Max(SRWidth, SRWidthMin); }
            set
            {
                if (Mathf.Approximately(SRWidth, value)) return;
                SRWidth = Math.Min(Math.Max(value, SRWidthMin), Screen.currentResolution.width);
                BGSettingsEditor.FireChange();
            }
        }

        public const int SRWidthMin = 600;
        
        public float SRHeight = 600;
        /// <summary>
        /// Same clamp-and-notify pattern as SRWidthProp, using SRHeightMin and the screen height.
        /// </summary>
        public float SRHeightProp
        {
            get { return Math.Max(SRHeight, SRHeightMin); }
            set
            {
                if (Mathf.Approximately(SRHeight, value)) return;
                SRHeight = Math.Min(Math.Max(value, SRHeightMin), Screen.currentResolution.height);
                BGSettingsEditor.FireChange();
            }
        }

        public const int SRHeightMin = 600;

        public float MRWidth = 900f; 
        /// <summary>
        /// Same pattern as SRWidthProp, with a minimum of 900.
        /// </summary>
        public float MRWidthProp
        {
            get { return Math.Max(MRWidth, MRWidthMin); }
            set
            {
                if (Mathf.Approximately(MRWidth, value)) return;
                MRWidth = Math.Min(Math.Max(value, MRWidthMin), Screen.currentResolution.width);
                BGSettingsEditor.FireChange();
            }
        }

        public const int MRWidthMin = 900;
        
        public float MRHeight = 400;
        /// <summary>
        /// Same pattern as SRHeightProp, with a minimum of 400.
        /// </summary>
        public float MRHeightProp
        {
            get { return Math.Max(MRHeight, MRHeightMin); }
            set
            {
                if (Mathf.Approximately(MRHeight, value)) return;
                MRHeight = Math.Min(Math.Max(value, MRHeightMin), Screen.currentResolution.height);
                BGSettingsEditor.FireChange();
            }
        }

        public const int MRHeightMin = 400;

        #endregion
        
        
        
        #region Sizes

        public float DatabaseLeftWidth = 300f;
        public float ConfigLeftWidth = 300f;
        public float SceneExplorerLeftWidth = 300f;
        public float ExportLeftWidth = 300f;
        public float PluginsLeftWidth = 300f;
        public float AddonLeftWidth = 300f;
        public float SettingsLeftWidth = 300f;
        public float FilterLeftWidth = 200f;

        
        public int EntityPagerSize = 40;
        public bool DeltaMode;
        public string DeltaPath;
        
        public bool ShowMetaListFilter;
        public string MetaListViewModelActive;
        

        public string PinnedSync;

        public bool TBBatchFolded;
        public bool TBSelectFolded;
        public bool TBFilterFolded;
        public bool TBPageFolded;
        
        
        public float ColumnWidthFieldId = 100f;
        public float ColumnWidthFieldName = 200f;
        public float ColumnWidthFieldIsSystem = 50f;
        public float ColumnWidthFieldReadonly = 60f;
        public float ColumnWidthFieldRequired = 50f;
        public float ColumnWidthFieldIsName = 50f;
        public float ColumnWidthFieldComment = 70f;
        public float ColumnWidthFieldType = 150f;
        public float ColumnWidthFieldAddon = 100f;
        public float ColumnWidthFieldDefault = 100f;
        public float ColumnWidthFieldSettings = 150f;

        
       
        
        public float ColumnWidthRelationInId = 100f;
        public float ColumnWidthRelationInName = 250f;
        public float ColumnWidthRelationInFrom = 150f;

        
        
        #endregion

        
        
        #region Code gen

        public string LocalizationSettings;
        
        public BGCodeGenDnaModel CodeGenRepoDna = new BGCodeGenDnaModel();
        /// <summary>
        /// Fully qualified type names kept as string constants for the code generation settings,
        /// one next to each model that has a default generator.
        /// </summary>
        public const string DefaultRepoDnaGenerator = "BansheeGz.BGDatabase.Editor.BGRepoDnaGenerator";
        
        public BGCodeGenMonoBehaviourModel CodeGenMonoBehaviorClasses = new BGCodeGenMonoBehaviourModel();
        public const string DefaultMonoBehaviorClassesGenerator = "BansheeGz.BGDatabase.Editor.BGMonoBehaviorClassesGenerator";
        
        public BGCodeGenPlaymakerModel CodeGenPlaymaker = new BGCodeGenPlaymakerModel();
        public const string DefaultPlaymakerActionsGenerator ="BansheeGz.BGDatabase.Editor.BGPlaymakerActionsGenerator";
       
        public BGCodeGenMTModel CodeGenMT = new BGCodeGenMTModel();

        public BGCodeGenBoltModel CodeGenBolt = new BGCodeGenBoltModel();
        public const string DefaultBoltUnitsGenerator = "BansheeGz.BGDatabase.Editor.BGBoltUnitsGenerator";
        
        public BGCodeGenFlowCanvasModel CodeGenFlowCanvas = new BGCodeGenFlowCanvasModel();
        public const string DefaultFlowCanvasUnitsGenerator = "BansheeGz.BGDatabase.Editor.BGFlowCanvasNodesGenerator";

        public BGCodeGenBehaviorModel CodeGenBehavior = new BGCodeGenBehaviorModel();        
        public const string DefaultBehaviorGenerator = "BansheeGz.BGDatabase.Editor.BGBehaviorActionsGenerator";

        #endregion
        
        #region  Merge settings
        public string Merge2Db2;
        public string Merge3Db2;
        public string Merge3Db0;
        #endregion

        #region Backups
        
        public int BackUpInstant = 3;
        public int BackUpDaily = 60;

        #endregion
        
        #region column widths
        
        /// <summary>
        /// A closed, non-generic subclass of BGHashtableIdKey, so the map can be declared as a
        /// serializable field type; the same approach is used for the field-config and table-config
        /// maps.
        /// </summary>
        [Serializable]
        public class HashtableId2Float : BGHashtableIdKey<Single>
        {
        
        }
        /// <summary>
        /// The default is an int but the result is a float, so a table without a config reports a
        /// width of 40.
        /// </summary>
        public float GetColumnWidthId(BGId metaId, int defaultValue = 40)
        {
            var metaTableSettingsModel = GetMetaTableConfig(metaId);
            return metaTableSettingsModel == null ? defaultValue : metaTableSettingsModel.WidthId;
        }

        /// <summary>
        /// Shared lookup for every per-table getter and setter. Callers treat a null result as
        /// meaning the table has no stored settings, and a read never creates one.
        /// </summary>
        private BGMetaTableSettingsModel GetMetaTableConfig(BGId metaId)
        {
            return BGUtil.Get(Id2MetaTableConfig, metaId);
        }

        public float GetColumnWidthName(BGId metaId, float defaultValue = 100f)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? defaultValue : config.WidthName;
        }
        
        
        /// <summary>
        /// The default is used twice: once when the table has no config, and again by the table
        /// config's own lookup when the field has no stored width.
        /// </summary>
        public float GetColumnWidth(BGId metaId, BGId fieldId, float defaultValue = 100f)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? defaultValue : config.GetColumnWidth(fieldId, defaultValue);
        }

        
        public void SetColumnWidthId(BGId metaId, float value)
        {
            EnsureTableConfig(metaId).WidthId = value;
            BGSettingsEditor.FireChange();
        }

        public void SetColumnWidthName(BGId metaId, float value)
        {
            EnsureTableConfig(metaId).WidthName = value;
            BGSettingsEditor.FireChange();
        }

        
        public void SetColumnWidth(BGId metaId, BGId fieldId, float value)
        {
            EnsureTableConfig(metaId).SetColumnWidth(fieldId, value);
        }

        /// <summary>
        /// Lazily creates and registers the table entry so that setters always have an object to
        /// write to. Reads never call this, so only writes grow the map.
        /// </summary>
        private BGMetaTableSettingsModel EnsureTableConfig(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            if (config != null) return config;
            config = new BGMetaTableSettingsModel();
            Id2MetaTableConfig[metaId] = config;
            return config;
        }
        
        #endregion

        #region filter
        public bool GetFilterEnabled(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config != null && config.FilterEnabled;
        }

        public void SetFilterEnabled(BGId metaId, bool filterEnabled)
        {
            EnsureTableConfig(metaId).FilterEnabled = filterEnabled;
            BGSettingsEditor.FireChange();
        }
        #endregion
        
        #region sort
        /// <summary>
        /// The sort field is stored as a string. A null or empty string maps to BGId.Empty, and so
        /// does a missing table config.
        /// </summary>
        public BGId GetSortField(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            if (config == null) return BGId.Empty;
            return IsNullOrEmpty(config.SortFieldId) ? BGId.Empty : BGId.Parse(config.SortFieldId);
        }

        /// <summary>
        /// Returns false both when nothing is stored and when the stored order flag is false.
        /// </summary>
        public bool GetSortOrder(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config != null && config.SortFieldOrder;

        }

        /// <summary>
        /// Stores the field id in string form, which GetSortField parses back into a BGId.
        /// </summary>
        public void SetSortField(BGId metaId, BGId fieldId, bool sortOrder)
        {
            var config = EnsureTableConfig(metaId);
            config.SortFieldId = fieldId.ToString();
            config.SortFieldOrder = sortOrder;
            
            BGSettingsEditor.FireChange();
        }
        #endregion

        #region filter
        public string GetFilterValue(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? null : config.Filter;
        }

        public void SetFilterValue(BGId metaId, string filter)
        {
            EnsureTableConfig(metaId).Filter = filter;
            BGSettingsEditor.FireChange();
        }
        #endregion

        #region Filter presets

        public string[] GetFilterPresets(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? null : config.FilterPresets;
        }

        public void SetFilterPresets(BGId metaId, string[] presets)
        {
            EnsureTableConfig(metaId).FilterPresets = presets;
            BGSettingsEditor.FireChange();
        }

        /// <summary>
        /// Returns -1 when the table has no config.
        /// </summary>
        public int GetActiveFilterPreset(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? -1 : config.ActiveFilterPreset;
        }

        public void SetActiveFilterPreset(BGId metaId, int activeFilterPreset)
        {
            EnsureTableConfig(metaId).ActiveFilterPreset = activeFilterPreset;
            BGSettingsEditor.FireChange();
        }
        #endregion

        #region Name field

        public BGId GetNameFieldId(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? BGId.Empty : config.NameFieldId;
        }

        public void SetNameFieldId(BGId metaId, BGId fieldId)
        {
            EnsureTableConfig(metaId).NameFieldId = fieldId;
            BGSettingsEditor.FireChange();
        }

        #endregion
        
        #region Row height
        /// <summary>
        /// A table without a config reports BGEditorUtility.MinRowHeight rather than zero.
        /// </summary>
        public float GetRowHeight(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? BGEditorUtility.MinRowHeight : config.RowHeight;
        }


        public void SetRowHeight(BGId metaId, float rowHeight)
        {
            EnsureTableConfig(metaId).RowHeight = rowHeight;
            BGSettingsEditor.FireChange();
        }

        
        #endregion

        #region Entity chooser
        public bool GetEntityChooserAdvanced(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config != null && config.ACF;
        }


        public void SetEntityChooserAdvanced(BGId metaId, bool advanced)
        {
            EnsureTableConfig(metaId).ACF = advanced;
            BGSettingsEditor.FireChange();
        }
        #endregion

        #region Custom field editor


        [Serializable]
        public class HashtableId2FieldConfig : BGHashtableIdKey<BGFieldConfigModel> { }
        public HashtableId2FieldConfig Id2FieldConfig = new HashtableId2FieldConfig();

        public int FieldsCount = 30;

        #endregion
        
        #region Custom cell renderer


        public string GetCustomCellRenderer(BGId metaId)
        {
            var config = GetMetaTableConfig(metaId);
            return config == null ? null : config.CellRenderer;
        }

        public void SetCustomCellRenderer(BGId metaId, string cellRenderer)
        {
            EnsureTableConfig(metaId).CellRenderer = cellRenderer;
            BGSettingsEditor.FireChange();
        }
        #endregion

        /// <summary>
        /// Runs before the settings are written. The key list is copied into a new List first
        /// because removing entries from Id2MetaTableConfig while enumerating it would invalidate
        /// the enumeration.
        /// </summary>
        public void BeforeSave()
        {
            // workaround for weird bug with parent overriding child's SerializeProperty. Workaround is to remove items for non-existing metas now.
            foreach (var id in new List<BGId>(Id2MetaTableConfig.Where(pair => !BGRepo.I.HasMeta(pair.Key)).Select(pair => pair.Key)))
                Id2MetaTableConfig.Remove(id);
            // The null-conditional comparison is false when the list is null, so a missing list is
            // skipped instead of throwing.
            if (MetaListViewModels?.Count > 0)
            {
                foreach (var metaListViewModel in MetaListViewModels)
                {
                    metaListViewModel.BeforeSave();
                }
            }
        }
        
        /// <summary>
        /// Returns the stored list itself rather than a copy, taken from the active preset or from
        /// the table defaults. Returns null when the table has no config.
        /// </summary>
        public List<string> GetHiddenFieldsList(BGId metaId)
        {
            return GetConfigPresetList(metaId, model => model.HiddenColumns, preset => preset.HiddenColumns);
        }

        /// <summary>
        /// The Contains check keeps a column from being listed twice in either target list.
        /// </summary>
        public void AddHiddenField(BGId metaId, string columnId)
        {
            ColumnPresetAction(metaId, model =>
            {
                if (!model.HiddenColumns.Contains(columnId)) model.HiddenColumns.Add(columnId);
            }, preset =>
            {
                if (!preset.HiddenColumns.Contains(columnId)) preset.HiddenColumns.Add(columnId);
            });
        }

        public void RemoveHiddenField(BGId metaId, string columnId)
        {
            ColumnPresetAction(metaId, model => model.HiddenColumns.Remove(columnId), preset => preset.HiddenColumns.Remove(columnId));
        }
        

        public List<string> GetFieldsOrderList(BGId metaId)
        {
            return GetConfigPresetList(metaId, model => model.OrderFields, preset => preset.OrderFields);
        }

        /// <summary>
        /// Stores the caller's list reference, so later changes the caller makes to that list also
        /// change the stored order.
        /// </summary>
        public void SetFieldsOrderList(BGId metaId, List<string> fieldsOrderList)
        {
            ColumnPresetAction(metaId, model => model.OrderFields = fieldsOrderList, preset => preset.OrderFields = fieldsOrderList);
        }
        public List<string> GetPinnedColumns(BGId metaId)
        {
            return GetConfigPresetList(metaId, model => model.PinnedColumns, preset => preset.PinnedColumns);
        }

        public void SetPinnedColumns(BGId metaId, List<string> pinned)
        {
            ColumnPresetAction(metaId, model => model.PinnedColumns = pinned, preset => preset.PinnedColumns = pinned);
        }


        /// <summary>
        /// Returns null when the table has no config, and an empty list when it has no presets.
        /// </summary>
        public List<string> GetColumnPresetNames(BGId metaId)
        {
            var model = GetMetaTableConfig(metaId);
            return model == null ? null : model.CP.ConvertAll(model1 => model1.Name).ToList();
        }

        /// <summary>
        /// Only the upper bound is checked, so the index must not be negative. ActivePreset is not
        /// adjusted. Example: with three presets and ActivePreset 2, removing index 0 leaves two
        /// presets, so 2 is out of range and the table's own lists are used from then on.
        /// </summary>
        public void RemoveColumnPreset(BGId metaId, int index)
        {
            var metaTableSettingsModel = GetMetaTableConfig(metaId);
            if (metaTableSettingsModel == null || index >= metaTableSettingsModel.CP.Count) return;
            metaTableSettingsModel.CP.RemoveAt(index);
        }

        /// <summary>
        /// Same bounds rule as RemoveColumnPreset. A missing table or an index past the end is
        /// ignored silently.
        /// </summary>
        public void RenameColumnPreset(BGId metaId, int index, string name)
        {
            var metaTableSettingsModel = GetMetaTableConfig(metaId);
            if (metaTableSettingsModel == null || index >= metaTableSettingsModel.CP.Count) return;
            metaTableSettingsModel.CP[index].Name = name;
        }

        /// <summary>
        /// Appends an empty preset and returns its index. It does not make the new preset active;
        /// SetActiveColumnPreset must be called separately.
        /// </summary>
        public int AddColumnPreset(BGId metaId)
        {
            var list = EnsureTableConfig(metaId).CP;
            list.Add(new BGMetaTableSettingsModel.ColumnsPreset());
            return list.Count - 1;
        }
        
        public int GetActiveColumnPreset(BGId metaId)
        {
            var metaTableSettingsModel = GetMetaTableConfig(metaId);
            return metaTableSettingsModel == null ? -1 : metaTableSettingsModel.ActivePreset;
        }

        /// <summary>
        /// No range check here. Any value below zero or at or beyond the preset count makes the
        /// column-list methods fall back to the table's own lists.
        /// </summary>
        public void SetActiveColumnPreset(BGId metaId, int index)
        {
            EnsureTableConfig(metaId).ActivePreset = index;
        }


        /// <summary>
        /// Chooses the source by ActivePreset: a value in the range 0 to CP.Count minus 1 selects
        /// that preset, and anything else selects the table defaults. Example: ActivePreset -1, or
        /// 0 with no presets, gives the default list. Returns null when the table has no config.
        /// </summary>
        private List<T> GetConfigPresetList<T>(BGId metaId, Func<BGMetaTableSettingsModel, List<T>> getDefault, Func<BGMetaTableSettingsModel.ColumnsPreset, List<T>> getByPreset)
        {
            var tableConfig = GetMetaTableConfig(metaId);
            if (tableConfig == null) return null;

            return tableConfig.ActivePreset < 0 || tableConfig.ActivePreset >= tableConfig.CP.Count ? getDefault(tableConfig) : getByPreset(tableConfig.CP[tableConfig.ActivePreset]);
        }
        
        /// <summary>
        /// The write counterpart of GetConfigPresetList. It creates the table config if needed,
        /// applies the same preset selection rule, then fires a single change after the chosen
        /// action runs.
        /// </summary>
        private void ColumnPresetAction(BGId metaId, Action<BGMetaTableSettingsModel> defaultAction, Action<BGMetaTableSettingsModel.ColumnsPreset> presetAction)
        {
            var tableConfig = EnsureTableConfig(metaId);
            if (tableConfig.ActivePreset < 0 || tableConfig.ActivePreset >= tableConfig.CP.Count)
                defaultAction(tableConfig);
            else 
                presetAction(tableConfig.CP[tableConfig.ActivePreset]);

            BGSettingsEditor.FireChange();
        }

        #region id -> metaConfig
        [Serializable]
        public class HashtableId2MetaTableConfig : BGHashtableIdKey<BGMetaTableSettingsModel> { }
        /// <summary>
        /// Central per-table store. Entries are added only by EnsureTableConfig and removed by
        /// BeforeSave when their meta no longer exists.
        /// </summary>
        public HashtableId2MetaTableConfig Id2MetaTableConfig = new HashtableId2MetaTableConfig();
        #endregion
        
        #region jobs
        public List<BGSyncModel> SyncList = new List<BGSyncModel>();
        public BGTreeModelForGui  SyncTree = new BGTreeModelForGui();
      
        
        /// <summary>
        /// Returns null when no job has that id. Matching uses the Id property, which each job
        /// rebuilds from its SyncId string.
        /// </summary>
        public BGSyncModel FindJob(BGId id)
        {
            return SyncList.Find(syncModel => syncModel.Id == id);
        }
        
        #endregion
        
        #region data sources
        public List<BGDataSourceModel> DataSourceList = new List<BGDataSourceModel>();
        public BGTreeModelForGui DataSourceTree = new BGTreeModelForGui();
       

        /// <summary>
        /// Returns null when no data source in DataSourceList has that id.
        /// </summary>
        public BGDataSourceModel FindDataSource(BGId id)
        {
            return DataSourceList.Find(dsModel => dsModel.Id == id);
        }
        #endregion
        
        #region meta list view

        public float ColumnWidthKeyId = 100f;
        public float ColumnWidthKeyName = 150f;
        public float ColumnWidthKeyFields = 200f;
        public float ColumnWidthKeyConfig = 200f;
        
        public List<BGMetaListViewModel> MetaListViewModels = new List<BGMetaListViewModel>();

        /// <summary>
        /// Matches the stored key against each model's Id with an ordinal comparison. Returns null
        /// when the key is empty, when the list is null, or when no model matches.
        /// </summary>
        public BGMetaListViewModel MetaListViewModelActiveModel
        {
            get
            {
                return IsNullOrEmpty(MetaListViewModelActive) ? null : MetaListViewModels?.Find(model => CompareOrdinal(MetaListViewModelActive, model.Id) == 0);
            }
        }

        public enum MetaOrderEnum : byte
        {
            Alphabetical, Physical
        }

        public MetaOrderEnum MetasOrder;
        
        public int ViewTableNameWidth = 100;

        #endregion

        #region serialization

        public void OnBeforeSerialize()
        {
        }


        /// <summary>
        /// Migrates older per-table data. For each config that still has old HiddenFields entries,
        /// it copies them as strings into HiddenColumns, but only when HiddenColumns is null or
        /// empty, so data already in the newer form is kept.
        /// </summary>
        public void OnAfterDeserialize()
        {
            if (Id2MetaTableConfig?.Count > 0)
            {
                // deprecated ids
                foreach (var pair in Id2MetaTableConfig)
                {
                    if(pair.Value==null) continue;
                    var list = pair.Value.HiddenFields;
                    if(list == null || list.Count <= 0) continue;
                    if (pair.Value.HiddenColumns == null || pair.Value.HiddenColumns.Count == 0)
                    {
                        if (pair.Value.HiddenColumns == null) pair.Value.HiddenColumns = new List<string>();
                        foreach (var id in list)
                        {
                            pair.Value.HiddenColumns.Add(id.ToString());
                        }
                    }

                    // The old list is cleared whether or not a copy happened, so a later load
                    // finds nothing to migrate and the same ids are not added twice.
                    list.Clear();
                }

            }
        }
        
        #endregion

    }
}
