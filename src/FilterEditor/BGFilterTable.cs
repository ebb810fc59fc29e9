namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Default name of a filter</summary>
    public static class BGFilterTable
    {
        public const string ViewName = "Filter";
    }
}
