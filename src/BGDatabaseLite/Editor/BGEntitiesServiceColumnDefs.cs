namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Renderer names of the service columns (the system field names of BGEntityCellRendererProvider)</summary>
    public static class BGEntitiesServiceColumnDefs
    {
        public const string aFull = "_deleteButton";
        public const string bFull = "_index";
        public const string cFull = "_popupEditor";
        public const string BFull = "_isValid";
        public const string CFull = "_selected";
    }
}
