namespace BansheeGz.BGDatabase
{
    /// <summary>A field that stores an asset path per row</summary>
    public interface BGFieldUnityAssetI
    {
        string GetAssetPath(int entityIndex);
    }
}
