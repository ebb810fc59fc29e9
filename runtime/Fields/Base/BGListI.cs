namespace BansheeGz.BGDatabase
{
    /// <summary>Marks a field whose values are lists of plain values</summary>
    public interface BGListI
    {
    }
}
