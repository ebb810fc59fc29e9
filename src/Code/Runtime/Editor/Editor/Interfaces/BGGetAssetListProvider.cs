namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I provide asset lists of given class to BGFieldMANagerPath
    /// </summary>
    public interface BGGetAssetListProvider
    {
        /// <summary>
        /// Return asset list
        /// </summary>
        /// <param name="request">request with needed parameters</param>
        /// <returns>asset list</returns>
        BGGetAssetListResponse GetAssetList(BGGetAssetListRequest request);
    }
}
