/*
 * Holds the fixed texts of the editor settings pane: tab captions, theme color captions and their
 * tooltips, autosave, navigation and popup editor options, the hot key block and the asset
 * generation choices. Most option captions come in pairs with a ...Tip constant holding the
 * tooltip. The nested Constants class holds the keys under which popup positions are stored. As C#
 * const values, they are copied into the code that uses them, so code in another assembly sees a
 * changed text only after it is rebuilt.
 */
namespace BansheeGz.BGDatabase.Editor.Tabs
{
    /// <summary>Texts of the editor settings pane</summary>
    public static class BGCodeBook
    {
        public const string On = "";
        public const string Reset = "Reset";
        public const string KeyCode = "Key code";
        public const string Word_Text = "Text";
        public const string Word_Width = "Width";
        public const string Word_Height = "Height";
        public const string SettingsCategorySaving = "Editor";
        /// <summary>
        /// Captions of the five settings tabs, from Theme to Autosave.
        /// </summary>
        public const string SettingsThemeTab = "Theme";
        public const string SettingsGeneralTab = "General";
        public const string SettingsRepaintTab = "Popup editors";
        public const string SettingsSavingTab = "Saving";
        public const string SettingsAutosaveTab = "Autosave";
        public const string SettingsThemeLight = "Light";
        public const string SettingsThemeDark = "Dark";
        /// <summary>
        /// Starts with a space, so joining it after a theme name gives, for example, "Light
        /// (default)".
        /// </summary>
        public const string SettingsThemeDefault = " (default)";
        /// <summary>
        /// These three captions end with a comma and a space, so any text appended to them follows
        /// the comma directly.
        /// </summary>
        public const string HighlightColor = "Current row color, ";
        public const string SelectedColor = "Selected row color, ";
        public const string SettingsThemeDeltaColor = "Asset background color, ";
        /// <summary>
        /// Tooltips of the three color captions above, in the same order: row under the mouse,
        /// selected rows, asset previews.
        /// </summary>
        public const string SettingsThemeHSelectedCurrentTip = "Color of the row under the mouse";
        public const string SettingsThemeSelectedCurrentTip = "Color of the selected rows";
        public const string SettingsThemeAssetColorCurrentTip = "Background color of asset previews";
        public const string RowColoring = "Row coloring";
        public const string ColoringWindow = "Coloring";
        public const string SettingsColoringDisableCaption = "Disable coloring?";
        public const string SettingsAutosaveWarning = "Autosave writes the files after each change, with a delay";
        /// <summary>
        /// The database and the settings each have an autosave switch and a delay, and both delay
        /// captions give the unit as seconds.
        /// </summary>
        public const string SettingsRepoAutosave = "Autosave database";
        public const string SettingsRepoAutosaveDelay = "Database autosave delay (sec)";
        public const string SettingsSettingsAutosave = "Autosave settings";
        public const string SettingsSettingsAutosaveDelay = "Settings autosave delay (sec)";
        /// <summary>
        /// From here on, most option captions are followed by a matching ...Tip constant that holds
        /// the tooltip text.
        /// </summary>
        public const string SettingsVerticalTab = "Vertical tabs";
        public const string SettingsVerticalTabTip = "Show the tabs of the main window vertically";
        /// <summary>
        /// Every navigation caption starts with "Disable", and each one has a Tip line telling what
        /// is turned off.
        /// </summary>
        public const string Navigation_NavigationButtons = "Disable navigation buttons";
        public const string Navigation_NavigationButtonsTip = "Hide the back and forward buttons of the rows table";
        public const string Navigation_RightClickNavigation = "Disable right click navigation";
        public const string Navigation_RightClickNavigationTip = "Do not jump to a related row on right click";
        public const string Navigation_NavigationWithoutEntity = "Disable navigation history";
        public const string Navigation_NavigationWithoutEntityTip = "Do not remember the tables visited without a selected row";
        public const string Navigation_NoBackwardRelationNavigation = "Disable reverse relation navigation";
        public const string Navigation_NoBackwardRelationNavigationTip = "Do not jump to the rows referencing a row";
        /// <summary>
        /// Caption and tooltip of the option that shows the column of buttons opening a row in a
        /// popup editor.
        /// </summary>
        public const string SettingsCloseSaving = "Show popup editor column";
        public const string SettingsCloseSavingTip = "Show the column with a button to open a row in a popup editor";
        public const string SettingsShowEditorOnAdd = "Show editor on add";
        public const string SettingsShowEditorOnAddTip = "Open the popup editor after a row is added";
        public const string SettingsDisableDeleteWarning = "Disable delete warning";
        public const string SettingsDisableDeleteWarningTip = "Do not ask to confirm a deletion";
        public const string SettingsDisableCopyPasteMode = "Disable copy/paste mode";
        public const string SettingsDisableCopyPasteModeTip = "Disable copying and pasting cells with the keyboard";
        public const string SettingsCaseInsensitiveCheck = "Case insensitive names check";
        public const string SettingsCaseInsensitiveCheckTip = "Check that names are unique regardless of the letter case";
        public const string SettingsDisableRuntimeWarningsOnSave = "Disable runtime warnings on save";
        public const string SettingsDisableRuntimeWarningsOnSaveTip = "Do not warn about changes made in play mode on save";
        public const string SettingsDisableExportImportConfirmation = "Disable export/import confirmation";
        public const string SettingsDisableExportImportConfirmationTip = "Do not ask to confirm an export or an import";
        public const string SettingsSavePopupPosition = "Save popup position";
        public const string SettingsSavePopupPositionTip = "Open popups where they were last closed";
        public const string SettingsRichText = "Rich text";
        public const string SettingsRichTextTip = "Use rich text in the table cells";
        public const string SettingsDoNotSyncActiveTable = "Do not sync active table";
        public const string SettingsDoNotSyncActiveTableTip = "Do not select the same table in the other tabs";
        public const string SettingsRepaintWindowInPlayMode = "Repaint window in play mode";
        public const string SettingsRepaintWindowInPlayModeTip = "Repaint the window in play mode to show the changed values";
        /// <summary>
        /// An extra warning for the play mode repaint option, kept apart from its tooltip.
        /// </summary>
        public const string SettingsRepaintWindowInPlayModeWarning = "Repainting in play mode may slow the game down";
        /// <summary>
        /// Captions of the size settings for the single record and the multiple records popup
        /// editors.
        /// </summary>
        public const string SettingsSingleRecordEditorSize = "Single record editor size";
        public const string SettingsMultipleRecordsEditorSize = "Multiple records editor size";
        /// <summary>
        /// Captions of the hot key block: an enable switch, the key choice, three modifiers and a
        /// reset to the default.
        /// </summary>
        public const string SettingsMultiEditorHotKey = "Multiple records editor hot key";
        public const string SettingsMultiEditorEnable = "Enable";
        public const string SettingsMultiEditorKeyCode = "Key";
        public const string SettingsMultiEditorChooseKeyCode = "Choose key";
        /// <summary>
        /// A single caption that names both Cmd and Ctrl as the one modifier.
        /// </summary>
        public const string SettingsMultiEditorMacControl = "Cmd/Ctrl";
        public const string SettingsMultiEditorShift = "Shift";
        public const string SettingsMultiEditorAlt = "Alt";
        public const string SettingsMultiEditorResetToDefault = "Reset to default";
        /// <summary>
        /// The asset generation option: its tooltip names the two choices, and SettingsFewAssets
        /// and SettingsSingleAsset below are their captions.
        /// </summary>
        public const string SettingsGenerateSubassets = "Generate subassets";
        public const string SettingsGenerateSubassetTip = "Store generated assets as one asset with subassets or as several assets";
        public const string SettingsFewAssets = "Several assets";
        public const string SettingsSingleAsset = "Single asset";

        /// <summary>Keys of the saved popup positions</summary>
        public static class Constants
        {
            /// <summary>
            /// Six keys, one for each popup whose last position is stored, each starting with
            /// "BGDatabase." and ending with ".Position".
            /// </summary>
            public const string NameDropdownEditor_keyPosition = "BGDatabase.NameDropdownEditor.Position";
            public const string DictionaryDropdownEditor_keyPosition = "BGDatabase.DictionaryDropdownEditor.Position";
            public const string ListOfColorsGenericEditor_keyPosition = "BGDatabase.ListOfColorsGenericEditor.Position";
            public const string ValueListGenericEditor_keyPosition = "BGDatabase.ValueListGenericEditor.Position";
            public const string RecordEditor = "BGDatabase.RecordEditor.Position";
            public const string GroupByTab_groupEditor = "BGDatabase.GroupByTab.GroupEditor.Position";
        }
    }
}
