namespace BansheeGz.BGDatabase
{
    /// <summary>How a database is merged into another: replaced as a whole, or merged by the table settings</summary>
    public enum BGMergeModeEnum
    {
        Override,
        Merge,
        Replace = Override
    }
}
