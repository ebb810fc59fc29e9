namespace BansheeGz.BGDatabase
{
    /// <summary>Live update: fetching database changes from a remote source while the game runs</summary>
    [AddonDescriptor(Name = "LiveUpdate", ManagerType = "BansheeGz.BGDatabase.Editor.BGAddonManagerLiveUpdate")]
    public class BGAddonLiveUpdate : BGAddon
    {
        /// <summary>Whether the remote data is fetched when the database loads in the editor</summary>
        public bool IsLoadingOnStartInEditor { get; set; }

        /// <summary>Forgets remote data fetched so far; no remote source is set up here, so there is nothing to forget</summary>
        public static void Reset()
        {
        }
    }
}
