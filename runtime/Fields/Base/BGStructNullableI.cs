namespace BansheeGz.BGDatabase
{
    /// <summary>Marks a field whose values are plain values or null</summary>
    public interface BGStructNullableI
    {
    }
}
