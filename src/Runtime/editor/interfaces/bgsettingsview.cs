namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I provide additional setting panels
    /// </summary>
    public interface BGSettingsViewI
    {
        /// <summary>
        /// For vertical tabs
        /// </summary>
        int Order { get; }

        /// <summary>
        /// Will be shown in settings UI SettingsView name to the left or top
        /// </summary>
        string Name { get; }
        
    }
}
