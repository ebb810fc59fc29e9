namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marks the row id column of a rows table (it carries the row actions menu, so it can not sort the rows)</summary>
    public interface BGColumnForId
    {
    }
}
