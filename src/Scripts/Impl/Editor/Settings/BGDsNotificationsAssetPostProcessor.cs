namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Address of the notification site</summary>
    public static class BGDsNotificationsAssetPostProcessor
    {
        public const string Url = "https://www.bansheegz.com/BGDatabase/Notifications/";
    }
}
