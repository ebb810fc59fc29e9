namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marker of the settings file with several settings models, and the view selection errors</summary>
    public static class BGLocalization
    {
        public const string Name = "keys";
        public const string ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingMeta = "Can not select the row: table {0} is not found";
        public const string ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingRelation = "Can not select the row: the relation of table {0} is not found in table {1}";
        public const string ViewYouCanNotSelectDeletedOrMissingEntitiesWithHavingMissingOwner = "Can not select the row: owner row {0} is not found in table {1}";
    }
}
