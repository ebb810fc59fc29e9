namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the filter field and the command file loading</summary>
    public static class BGBasicUiMessages
    {
        public static string filterLabel() => ":";
        public static string filterActive() => " (on):";
        public static string loadResultError() => "File {0} does not exist";
    }
}
