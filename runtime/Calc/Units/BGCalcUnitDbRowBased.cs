namespace BansheeGz.BGDatabase
{
    /// <summary>Ids of the ports that find a row or another database object</summary>
    public static class BGCalcUnitDbRowBased
    {
        public const string EntityInputId = "entity";
        public const string IndexInputId = "index";
        public const string IdInputId = "id";
        public const string NameInputId = "name";
    }
}
