namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Title of the tables list of the coloring window</summary>
    public static class BGMetaType
    {
        /// <summary>
        /// A const, so callers embed this text at compile time.
        /// </summary>
        public const string Editor_Entities = "Tables";
    }
}
