namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Marks a view part that keeps per-row state (such as the id column's button rects)</summary>
    public interface IBGMemoryManagement
    {
    }
}
