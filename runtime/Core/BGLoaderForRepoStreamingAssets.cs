/*
 * Reads the default database file from the player's StreamingAssets folder. The file name is the
 * Resources asset path plus the database extension, and AssetPath names the same file as a project
 * path.
 */
using System.IO;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Loads the database file from the StreamingAssets folder</summary>
    public sealed class BGLoaderForRepoStreamingAssets : BGLoaderForRepoA
    {
        /// <summary>Project path of the database file in StreamingAssets</summary>
        public static string AssetPath
        {
            get { return "Assets/StreamingAssets/" + FileName; }
        }

        private static string FileName
        {
            get { return BGRepo.DefaultRepoAssetPath + "." + BGUtil.Extension; }
        }

        public override string Name
        {
            get { return "StreamingAssets"; }
        }

        internal override byte[] Load()
        {
            // Without an asset path there is no file name to build, so this reports no database
            // instead of looking for a file named only by the extension.
            if (string.IsNullOrEmpty(BGRepo.DefaultRepoAssetPath)) return null;
            var file = Path.Combine(Application.streamingAssetsPath, FileName);
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}
