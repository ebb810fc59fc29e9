// Stand-in for Unity's API: UnityEngine.AssetBundle, a bundle file loaded once per process.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        private AssetBundle()
        {
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            loaded.RemoveAll(bundle => bundle == null);
            return loaded.ToArray();
        }

        /// <summary>
        /// Reads no content; a second load of one file succeeds here, while Unity fails.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            loaded.Add(bundle);
            return bundle;
        }
    }
}
