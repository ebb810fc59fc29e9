using System;
using System.IO;
using UnityEditor;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>Asset id (GUID) of the default database file: the one set last, else the file the default loaders read (Resources, then StreamingAssets)</summary>
    public static class BGDefaultRepoAssetIdUtil
    {
        private static string id;

        /// <summary>Null if there is no such file</summary>
        public static string Id
        {
            get { return id != null && AssetDatabase.GUIDToAssetPath(id).Length != 0 ? id : FindDefaultAssetId(); }
        }

        public static void SetId(Object databaseAsset)
        {
            var path = AssetDatabase.GetAssetPath(databaseAsset);
            id = string.IsNullOrEmpty(path) ? null : AssetDatabase.AssetPathToGUID(path);
        }

        /// <summary>Project path of the default database file, null if there is none</summary>
        public static string GetAssetPath()
        {
            var current = Id;
            return current == null ? null : AssetDatabase.GUIDToAssetPath(current);
        }

        private static string FindDefaultAssetId()
        {
            var resourcePath = BGRepo.DefaultRepoAssetPath;
            if (string.IsNullOrEmpty(resourcePath)) return null;
            foreach (var guid in AssetDatabase.FindAssets(Path.GetFileName(resourcePath)))
            {
                var path = Path.ChangeExtension(AssetDatabase.GUIDToAssetPath(guid), null);
                if (path.EndsWith("/Resources/" + resourcePath, StringComparison.Ordinal)) return guid;
            }
            var streamingAssetsId = AssetDatabase.AssetPathToGUID(BGLoaderForRepoStreamingAssets.AssetPath);
            return streamingAssetsId.Length == 0 ? null : streamingAssetsId;
        }
    }
}
