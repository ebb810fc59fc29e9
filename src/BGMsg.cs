namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the features that the Lite version does not have</summary>
    public static class BGMsg
    {
        /// <summary>
        /// Consts, so callers embed these texts at compile time.
        /// </summary>
        public const string FeatureIsNotInLiteVersion = "This feature is not available in the Lite version";
        public const string RepoIsBroken = "The database is not loaded";
    }
}
