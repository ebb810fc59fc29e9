namespace BansheeGz.BGDatabase
{
    /// <summary>A data source kept in a file</summary>
    public abstract class BGDsFileBased : BGDataSource
    {
        public string Path { get; set; }
    }
}
