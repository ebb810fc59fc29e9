namespace BansheeGz.BGDatabase
{
    /// <summary>An Excel file</summary>
    public class BGDsExcel : BGDsFileBased
    {
    }
}
