// Stand-in for Unity's API: UnityEditor.AssetDatabase over the real files under Assets/ in the current folder; a GUID is the one
// in the asset's .meta file (guid: ...), as in Unity, or else a hash of the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        private static readonly Dictionary<string, Loaded> loaded = new Dictionary<string, Loaded>();
        private static readonly Dictionary<Object, string> paths = new Dictionary<Object, string>(ReferenceEqualityComparer.Instance);
        private static readonly Dictionary<string, string> guids = new Dictionary<string, string>();

        public static string GetAssetPath(Object assetObject)
        {
            return !(assetObject is null) && paths.TryGetValue(assetObject, out var path) ? path : "";
        }

        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            return (T)LoadAssetAtPath(assetPath, typeof(T));
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            return LoadAllAssetsAtPath(assetPath).FirstOrDefault(type.IsInstanceOfType);
        }

        public static Object LoadMainAssetAtPath(string assetPath)
        {
            return LoadAllAssetsAtPath(assetPath).FirstOrDefault();
        }

        public static Object[] LoadAllAssetRepresentationsAtPath(string assetPath)
        {
            return LoadAllAssetsAtPath(assetPath).Skip(1).ToArray();
        }

        public static Object[] LoadAllAssetsAtPath(string assetPath)
        {
            var path = Normalize(assetPath);
            var isFolder = Directory.Exists(path);
            if (!IsAssetPath(path) || !isFolder && !File.Exists(path))
            {
                return new Object[0];
            }
            var written = isFolder ? DateTime.MinValue : File.GetLastWriteTimeUtc(path);
            if (loaded.TryGetValue(path, out var known) && known.Written == written)
            {
                return known.Assets;
            }
            var assets = isFolder ? new[] { new Object { name = Path.GetFileName(path) } } : Load(path);
            loaded[path] = new Loaded { Written = written, Assets = assets };
            foreach (var asset in assets)
            {
                paths[asset] = path;
            }
            return assets;
        }

        public static bool IsValidFolder(string path)
        {
            var normalized = Normalize(path);
            return IsAssetPath(normalized) && Directory.Exists(normalized);
        }

        public static string AssetPathToGUID(string path)
        {
            var normalized = Normalize(path);
            if (!IsAssetPath(normalized) || !File.Exists(normalized) && !Directory.Exists(normalized))
            {
                return "";
            }
            var meta = normalized + ".meta";
            var metaGuid = File.Exists(meta) ? File.ReadAllLines(meta).FirstOrDefault(line => line.StartsWith("guid: ", StringComparison.Ordinal)) : null;
            using (var md5 = MD5.Create())
            {
                var guid = metaGuid != null ? metaGuid.Substring(6).Trim() : string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(normalized)).Select(b => b.ToString("x2")));
                guids[guid] = normalized;
                return guid;
            }
        }

        public static string GUIDToAssetPath(string guid)
        {
            if (!guids.ContainsKey(guid ?? ""))
            {
                foreach (var path in AllPaths("Assets"))
                {
                    AssetPathToGUID(path);
                }
            }
            return guids.TryGetValue(guid ?? "", out var found) && (File.Exists(found) || Directory.Exists(found)) ? found : "";
        }

        public static bool TryGetGUIDAndLocalFileIdentifier(Object obj, out string guid, out long localId)
        {
            var path = GetAssetPath(obj);
            guid = path.Length == 0 ? "" : AssetPathToGUID(path);
            // The local ID here is the object's index among the assets loaded from its path, not
            // the file ID that Unity reads from the asset's data.
            localId = path.Length == 0 ? 0 : Array.IndexOf(loaded[path].Assets, obj);
            return path.Length != 0;
        }

        public static string[] FindAssets(string filter)
        {
            return FindAssets(filter, new[] { "Assets" });
        }

        public static string[] FindAssets(string filter, string[] searchInFolders)
        {
            // Only t: words and plain name words filter the results; words with another prefix,
            // such as l: for labels, are ignored here, while Unity filters by them.
            var words = filter.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var types = words.Where(word => word.StartsWith("t:", StringComparison.Ordinal)).Select(word => word.Substring(2)).ToList();
            var names = words.Where(word => !word.Contains(':')).ToList();
            return searchInFolders.SelectMany(AllPaths).Distinct()
                .Where(path => names.All(name => Path.GetFileNameWithoutExtension(path).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0))
                .Where(path => types.Count == 0 || types.Any(typeName => IsOfType(path, typeName)))
                .Select(AssetPathToGUID).ToArray();
        }

        public static void CreateAsset(Object asset, string path)
        {
            var normalized = Normalize(path);
            asset.name = Path.GetFileNameWithoutExtension(normalized);
            // Unity writes its own YAML serialization and a .meta file; this stub writes the type
            // name and JsonUtility text and no .meta.
            File.WriteAllText(normalized, asset.GetType().FullName + "\n" + JsonUtility.ToJson(asset));
            loaded[normalized] = new Loaded { Written = File.GetLastWriteTimeUtc(normalized), Assets = new[] { asset } };
            paths[asset] = normalized;
        }

        public static void ImportAsset(string path)
        {
            ImportAsset(path, ImportAssetOptions.Default);
        }

        /// <summary>
        /// No import happens here: the options are ignored, and each loaded postprocessor's
        /// OnPostprocessAllAssets gets just this one path as imported, while Unity reimports the
        /// asset.
        /// </summary>
        public static void ImportAsset(string path, ImportAssetOptions options)
        {
            var imported = new[] { Normalize(path) };
            var none = new string[0];
            foreach (var postprocessor in Windows.LoadedTypes().Where(type => type.IsSubclassOf(typeof(AssetPostprocessor))))
            {
                postprocessor.GetMethod("OnPostprocessAllAssets", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(null, new object[] { imported, none, none, none });
            }
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which imports changed files; changed files are loaded
        /// again only when LoadAllAssetsAtPath sees a new write time.
        /// </summary>
        public static void Refresh()
        {
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which writes changed assets to disk.
        /// </summary>
        public static void SaveAssets()
        {
        }

        /// <summary>
        /// Always empty here; Unity returns the asset bundle names set in the project.
        /// </summary>
        public static string[] GetAllAssetBundleNames()
        {
            return new string[0];
        }

        public static string GetImplicitAssetBundleName(string assetPath)
        {
            return "";
        }

        private static string Normalize(string path)
        {
            return path.Replace('\\', '/').TrimEnd('/');
        }

        private static bool IsAssetPath(string path)
        {
            return path == "Assets" || path.StartsWith("Assets/", StringComparison.Ordinal);
        }

        private static IEnumerable<string> AllPaths(string folder)
        {
            var root = Normalize(folder);
            if (!Directory.Exists(root))
            {
                return new string[0];
            }
            return Directory.EnumerateFileSystemEntries(root, "*", SearchOption.AllDirectories)
                .Where(entry => !entry.EndsWith(".meta", StringComparison.Ordinal))
                .Select(Normalize)
                .OrderBy(entry => entry, StringComparer.Ordinal);
        }

        private static bool IsOfType(string path, string typeName)
        {
            if (Directory.Exists(path))
            {
                return typeName == "Folder" || typeName == "DefaultAsset";
            }
            return LoadAllAssetsAtPath(path).Any(asset =>
            {
                for (var type = asset.GetType(); type != null; type = type.BaseType)
                {
                    if (type.Name == typeName || type.FullName == typeName)
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        private static Object[] Load(string path)
        {
            var main = Path.GetExtension(path) == ".unity" ? new SceneAsset { name = Path.GetFileNameWithoutExtension(path) } : LoadScriptableObject(path) ?? Resources.LoadFile(path);
            var importer = AssetImporter.GetAtPath(path) as TextureImporter;
            if (!(main is Texture2D texture) || importer == null || importer.textureType != TextureImporterType.Sprite)
            {
                return new[] { main };
            }
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            sprite.name = main.name;
            return new[] { main, sprite };
        }

        // a .asset file written by CreateAsset: the type name on the first line, then the JsonUtility text
        private static Object LoadScriptableObject(string path)
        {
            if (Path.GetExtension(path) != ".asset")
            {
                return null;
            }
            var lines = File.ReadAllText(path).Split(new[] { '\n' }, 2);
            var type = Windows.LoadedTypes().FirstOrDefault(t => t.FullName == lines[0] && t.IsSubclassOf(typeof(ScriptableObject)));
            if (type == null || lines.Length < 2)
            {
                return null;
            }
            var asset = ScriptableObject.CreateInstance(type);
            JsonUtility.FromJsonOverwrite(lines[1], asset);
            asset.name = Path.GetFileNameWithoutExtension(path);
            return asset;
        }

        private class Loaded
        {
            public DateTime Written;
            public Object[] Assets;
        }
    }

    [Flags]
    public enum ImportAssetOptions
    {
        Default = 0,
        ImportRecursive = 256
    }
}
