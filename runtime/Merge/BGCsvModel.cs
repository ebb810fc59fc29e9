namespace BansheeGz.BGDatabase
{
    /// <summary>A data source of CSV files (one per table) in a folder; sync jobs name it as their job type</summary>
    public class BGCsvModel : BGDsFileBased
    {
    }
}
