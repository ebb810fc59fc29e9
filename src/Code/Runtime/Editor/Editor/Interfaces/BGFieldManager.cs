using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I load asset from db
    /// </summary>
    public interface BGFieldManagerUnityAssetI
    {
        /// <summary>
        /// Load asset
        /// </summary>
        /// <param name="loaderManager">contains db ref</param>
        /// <param name="loader">what loader to use to load asset</param>
        /// <param name="path">what to load</param>
        /// <returns>asset loaded, can be null if field value not set or no loader found or error occured on load</returns>
        Object LoadAsset(BGField field, BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path);
    }

    /// <summary>
    /// Field manager that draws [Button] attribute buttons. The text provider is only injected
    /// through a write-only property and cannot be read back.
    /// </summary>
    public interface BGFieldManagerWithButtonI
    {
        /// <summary>
        /// I can provide text for buttons (created by [Button] attribute). BGMethod class takes care of nulls and empties here
        /// </summary>
        BGButtonTextProviderI ButtonTextProvider {set;}
    }
}
