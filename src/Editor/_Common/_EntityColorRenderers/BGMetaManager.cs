namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Id of the "no value" setting of the relation cell coloring</summary>
    public static class BGMetaManager
    {
        public const string NoValueId = "8vlVh7YBVxuEGdEMMM2Rcw";
    }
}
