namespace BansheeGz.BGDatabase
{
    /// <summary>A field whose values can be set as objects</summary>
    public interface BGFieldContract
    {
        void SetValue(int entityIndex, object value);
    }
}
