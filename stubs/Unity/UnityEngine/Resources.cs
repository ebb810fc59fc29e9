// Stand-in for Unity's API: UnityEngine.Resources; Load and LoadAll read from any "Resources" folder under Assets/ in the current folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        private static Object Load(string path, Type systemTypeInstance)
        {
            // as in Unity, an image asked for as a sprite gives its sprite
            return Find(path, false).Select(asset => UnityEditor.AssetDatabase.LoadAssetAtPath(asset, systemTypeInstance)).FirstOrDefault(asset => asset != null);
        }

        // as in Unity, a folder gives all its assets, a file all its sub-assets
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Find(path, true).SelectMany(UnityEditor.AssetDatabase.LoadAllAssetsAtPath).OfType<T>().ToArray();
        }

        private static IEnumerable<string> Find(string path, bool folderToo)
        {
            var assets = Application.dataPath;
            if (!Directory.Exists(assets))
            {
                yield break;
            }
            var folders = Directory.GetDirectories(assets, "Resources", SearchOption.AllDirectories);
            foreach (var folder in folders.OrderBy(f => f, StringComparer.Ordinal))
            {
                var asFolder = Path.Combine(folder, path);
                var isFolder = folderToo && Directory.Exists(asFolder);
                var directory = isFolder ? asFolder : Path.GetDirectoryName(asFolder);
                if (!Directory.Exists(directory))
                {
                    continue;
                }
                var wanted = Path.GetFileName(path);
                foreach (var file in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (Path.GetExtension(file) == ".meta" || !isFolder && Path.GetFileNameWithoutExtension(file) != wanted)
                    {
                        continue;
                    }
                    yield return "Assets" + file.Substring(assets.Length).Replace('\\', '/');
                }
            }
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Object.FindAll(type);
        }

        internal static Object LoadFile(string file)
        {
            if (Path.GetExtension(file) == ".prefab")
            {
                // A prefab gives only an empty GameObject named after the file, unlike Unity,
                // which loads the prefab with its components and children.
                return new GameObject(Path.GetFileNameWithoutExtension(file));
            }
            if (!imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
            {
                return TextAsset.FromFile(file);
            }
            // Only a PNG gets its width and height from its header, any other image comes out 1 by
            // 1, and no pixels are decoded, so every pixel stays at the default colour; Unity
            // loads the image itself.
            int width = 1;
            int height = 1;
            var header = new byte[24];
            int read;
            using (var stream = File.OpenRead(file))
            {
                read = stream.Read(header, 0, header.Length);
            }
            if (read == 24 && header[1] == 'P' && header[2] == 'N' && header[3] == 'G')
            {
                width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
                height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            }
            return new Texture2D(width, height) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }
}
