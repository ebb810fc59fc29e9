namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Empty text of the calc variable editors</summary>
    public static class BGLocalizationDefaults
    {
        /// <summary>
        /// This is a const, so its value is compiled into every caller.
        /// </summary>
        public const string EmptyString = "";
    }
}
