namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Name of the editor settings file beside the database file</summary>
    public static class BGDefaultSettings
    {
        public const string SettingsPostfix = "_settings";
    }
}
