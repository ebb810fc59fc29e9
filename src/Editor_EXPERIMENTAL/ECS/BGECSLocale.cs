/*
 * Labels, tooltips, errors and result messages of the "assets to rows" and "clear field values"
 * table tools, as constants. The _Tooltip constants go with the label of the same name. Some
 * messages are fragments meant to be joined with a value.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the "assets to rows" and "clear field values" table tools</summary>
    public static class BGECSLocale
    {
        public const string BGToolAsset2Row_Title = "Assets to rows";
        public const string BGToolAsset2Row_Description = "Create a row for each asset in a folder and assign the asset to a field";
        public const string BGToolAsset2Row_DoRecurseFolders = "Include subfolders";
        public const string BGToolAsset2Row_DoRecurseFolders_Tooltip = "Take the assets from the subfolders too";
        public const string CheckboxDeleteUnmatched = "Delete unmatched";
        public const string CheckboxDeleteUnmatched_Tooltip = "Delete the rows whose assets are not in the folder";
        public const string SourceFolderField = "Asset field";
        public const string FolderSelectedField = "Folder";
        public const string SelectFolderButton = "Select";
        public const string SelectFolderTitle = "Select folder";
        public const string ErrorSelectSourceFolderField = "Select the asset field";
        public const string ErrorSelectSourceFolder = "Select the folder";
        public const string ErrorSelectSourceField = "Select the field";
        public const string ErrorNotAllowed = "Adding rows to this table is not allowed";
        public const string ErrorOutside = "The folder must be inside a folder the asset loader can load from";
        /// <summary>
        /// Prefix before a loader name; ExceptionAssetLoader is the matching suffix, so together
        /// they read "Asset loader X is not supported".
        /// </summary>
        public const string ExceptionNotSupported = "Asset loader ";
        public const string ExceptionAssetLoader = " is not supported";
        /// <summary>
        /// Format text: {0} takes the processed row count and {1} the deleted row count.
        /// </summary>
        public const string DoneEntitiesProcessed = "Done: {0} row(s) processed, {1} row(s) deleted";
        public const string BGToolClearFieldValues_Title = "Clear field values";
        public const string BGToolClearFieldValues_Description = "Set the default value of a field for all or the selected rows";
        public const string FieldField = "Field";
        public const string OnlySelectedCheckbox = "Selected rows only";
        public const string ErrorSelectNotDeleted = "The field is deleted";
        public const string ErrorNoSelectedObjects = "No rows are selected";
        /// <summary>
        /// Prefix before a selected row count; ErrorASelectedObjectsExist2 is the matching suffix.
        /// </summary>
        public const string ErrorASelectedObjectsExist = "Selected: ";
        public const string ErrorASelectedObjectsExist2 = " row(s)";
    }
}
