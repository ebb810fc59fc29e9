namespace BansheeGz.BGDatabase
{
    /// <summary>Marks a table kind that replaces another one (it is not offered as a new table kind)</summary>
    public interface BGMetaReplacementI
    {
    }
}
