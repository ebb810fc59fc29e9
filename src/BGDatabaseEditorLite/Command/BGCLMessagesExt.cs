namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the command line file dialog</summary>
    public static class BGCLMessagesExt
    {
        /// <summary>
        /// Title of the file dialog that picks a commands file to load.
        /// </summary>
        public static string loadFileTitle() => "Load commands";
    }
}
