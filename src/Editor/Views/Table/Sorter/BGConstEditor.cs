namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Id of the pseudo column "rows order" of the rows table sorter</summary>
    public static class BGConstEditor
    {
        public const string SortByName = "dFfXfDbkU6GcNfnE67DJsA";
    }
}
