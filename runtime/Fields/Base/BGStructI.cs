namespace BansheeGz.BGDatabase
{
    /// <summary>Marks a field whose values are plain values (copied as they are)</summary>
    public interface BGStructI
    {
    }
}
