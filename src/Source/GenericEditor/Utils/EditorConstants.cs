namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Folder and extension of the editor settings file</summary>
    public static class EditorConstants
    {
        public const string AssetsFolder = "Assets";
        public const string SettingsExtension = "txt";
    }
}
