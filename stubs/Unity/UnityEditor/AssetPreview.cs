// Stand-in for Unity's API: UnityEditor.AssetPreview; previews and thumbnails are blank textures.
using UnityEngine;

namespace UnityEditor
{
    public static class AssetPreview
    {
        /// <summary>
        /// Unity may return null while a preview loads; here it never does for a non-null asset.
        /// </summary>
        public static Texture2D GetAssetPreview(Object asset)
        {
            return asset == null ? null : new Texture2D(64, 64);
        }

        public static Texture2D GetMiniThumbnail(Object obj)
        {
            return new Texture2D(16, 16);
        }
    }
}
