namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Name of the folders the Resources loader loads from</summary>
    public static class BGResources
    {
        public const string PATH_DEFAULT_ASSETS = "Resources";
    }
}
