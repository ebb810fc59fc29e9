namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Title of the table chooser of the table reference drawer</summary>
    public static class BGFieldManagerIcon
    {
        /// <summary>
        /// A const, so callers embed this text and must be rebuilt if it changes.
        /// </summary>
        public const string CHOSE_META = "Choose table";
    }
}
