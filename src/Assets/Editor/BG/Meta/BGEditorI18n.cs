/*
 * English texts of the rows-table column settings: service column headers, the extracted-columns
 * entry, pinned and hidden column controls, column order and presets. Some are fragments to be
 * joined with a state or a count.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the column settings of the rows table</summary>
    public static class BGEditorI18n
    {
        public const string BGEntitiesServiceColumns_Id = "Id";
        public const string BGEntitiesServiceColumns_Name = "Name";
        public const string BGEntitiesServiceColumns_Row = "Row";
        public const string BGEntitiesServiceColumns_Column = "Column";
        public const string BGEntitiesServiceColumns_Component = "Component";
        public const string BGEntityColumnOrder_ExtractedColumns = "Extracted columns";
        /// <summary>
        /// Help text on how pinned columns behave under horizontal scrolling.
        /// </summary>
        public const string BGPinnedColumnFilter_Description = "Pinned columns stay on the left side of the table when it is scrolled horizontally";
        public const string BGPinnedColumnFilter_ColumnName = "Column";
        public const string BGPinnedColumnFilter_Pin = "Pin the column";
        public const string BGPinnedColumnFilter_Remove = "Unpin the column";
        public const string BGPinnedColumnFilter_MoveUp = "Move up";
        public const string BGPinnedColumnFilter_MoveDown = "Move down";
        public const string BGPopupColumnsFilter_Name = "Name";
        public const string BGPopupColumnsFilter_Delete = "Delete";
        /// <summary>
        /// These three end with ": " and can take BGTableEntitiesSetting_ON or _OFF after them,
        /// giving "Hidden columns: on".
        /// </summary>
        public const string BGTableEntitiesSetting_HiddenColumns = "Hidden columns: ";
        public const string BGTableEntitiesSetting_ColumnOrder = "Column order: ";
        public const string BGTableEntitiesSetting_PinnedColumns = "Pinned columns: ";
        /// <summary>
        /// Lowercase state words that pair with the three ": " labels above.
        /// </summary>
        public const string BGTableEntitiesSetting_ON = "on";
        public const string BGTableEntitiesSetting_OFF = "off";
        public const string BGTableEntitiesSetting_EditColumnsFilter = "Columns";
        public const string BGTableEntitiesSetting_ConfigureHiddenColumns = "Configure hidden columns";
        /// <summary>
        /// With a count between them, HideCount and Hide read "Hidden: 3 column(s)".
        /// </summary>
        public const string BGTableEntitiesSetting_HideCount = "Hidden: ";
        public const string BGTableEntitiesSetting_Hide = " column(s)";
        public const string BGTableEntitiesSetting_BuiltInPresets = "Built-in presets";
        public const string BGTableEntitiesSetting_BuildInPreset = "Default";
        public const string BGTableEntitiesSetting_Saved = "Saved presets";
        public const string BGTableEntitiesSetting_Filter = "Columns filter";
        public const string BGTableEntitiesSetting_AddColumnSettings = "Add";
        public const string BGEntityColumnPreset_StoreSettingsTooltip = "Store the current column settings as a new preset";
        /// <summary>
        /// Ends with a space so a preset number or name can follow;
        /// BGTableEntitiesSetting_ColumnSettings holds the same word without it.
        /// </summary>
        public const string BGTableEntitiesSetting_Preset = "Preset ";
        public const string BGTableEntitiesSetting_ColumnSettings = "Preset";
        public const string BGTableEntitiesSetting_DeleteCurrent = "Delete the current preset";
        public const string BGTableEntitiesSetting_TooManyPresets = "Too many presets with the same name";
    }
}
