/*
 * Loads a TextAsset from Resources by the path given at construction and returns its bytes. It
 * returns null without a lookup when the path is null or empty, and null when no asset is found.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Loads the database asset from a Resources folder</summary>
    internal sealed class BGLoaderForRepoResources : BGLoaderForRepoA
    {
        private readonly string assetPath;

        internal BGLoaderForRepoResources(string assetPath)
        {
            this.assetPath = assetPath;
        }

        public override string Name
        {
            get { return "Resources"; }
        }

        internal override byte[] Load()
        {
            var asset = string.IsNullOrEmpty(assetPath) ? null : Resources.Load<TextAsset>(assetPath);
            return asset == null ? null : asset.bytes;
        }
    }
}
