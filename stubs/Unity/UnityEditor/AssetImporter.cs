// Stand-in for Unity's API: UnityEditor.AssetImporter, the import settings of one asset file (kept for the process, one per path).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityEditor
{
    public class AssetImporter : Object
    {
        private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        private static readonly Dictionary<string, AssetImporter> importers = new Dictionary<string, AssetImporter>();

        public static AssetImporter GetAtPath(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            if (!importers.TryGetValue(path, out var importer))
            {
                var isImage = System.Array.IndexOf(imageExtensions, Path.GetExtension(path).ToLowerInvariant()) >= 0;
                importer = isImage ? new TextureImporter() : new AssetImporter();
                importers[path] = importer;
            }
            return importer;
        }
    }
}
