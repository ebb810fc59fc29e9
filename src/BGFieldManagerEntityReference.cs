namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Title of the field chooser of the field reference drawer</summary>
    public static class BGFieldManagerEntityReference
    {
        /// <summary>
        /// A const, so callers compiled against it embed this text and must be rebuilt if it
        /// changes.
        /// </summary>
        public const string CHOSE_FIELD = "Choose field";
    }
}
