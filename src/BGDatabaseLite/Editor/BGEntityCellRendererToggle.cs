namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Renderer name of the id column (the system field name of BGEntityCellRendererProvider)</summary>
    public static class BGEntityCellRendererToggle
    {
        public const string Name = "_id";
    }
}
