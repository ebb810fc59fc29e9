namespace BansheeGz.BGDatabase
{
    /// <summary>A field with typed values, by row index</summary>
    public interface BGFieldContract<T> : BGFieldContract
    {
        T this[int entityIndex] { get; set; }
    }
}
