/*
 * Names used to build the backup location and file name of the database, plus the backup error
 * text.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Folder and file names of the database backups</summary>
    public static class BGEditorConst
    {
        /// <summary>
        /// A relative path with a forward slash separator.
        /// </summary>
        public const string BackupFolder = "BansheeGZ/BGDatabaseBackups";
        public const string ProjectFileName = "project.txt";
        public const string DatabaseAssetName = "bansheegz_database";
        public const string DatabaseExtension = ".bytes";
        public const string NameAssets = EditorConstants.AssetsFolder;
        public const string CharFolderSeparator = "_";
        public const string ErrorBackUp = "Can not make a backup of the database";
    }
}
