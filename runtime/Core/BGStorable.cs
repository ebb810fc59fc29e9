namespace BansheeGz.BGDatabase
{
    /// <summary>A field that stores something else than its value (an asset path, an id...): access to what is stored</summary>
    public interface BGStorable<T>
    {
        T GetStoredValue(int entityIndex);

        void SetStoredValue(int entityIndex, T value);
    }
}
