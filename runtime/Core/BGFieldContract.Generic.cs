namespace BansheeGz.BGDatabase
{
    /// <summary>A field with typed values, by row index</summary>
    public interface BGFieldContract<T> : BGFieldContract
    {
        BGId Id { get; }

        T this[int entityIndex] { get; set; }
    }
}
