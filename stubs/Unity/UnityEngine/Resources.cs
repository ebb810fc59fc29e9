// Stand-in for Unity's API: UnityEngine.Resources; Load reads from any "Resources" folder under Assets/ in the current folder.
using System;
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
            var assets = Application.dataPath;
            if (!Directory.Exists(assets))
            {
                return null;
            }
            var folders = Directory.GetDirectories(assets, "Resources", SearchOption.AllDirectories);
            foreach (var folder in folders.OrderBy(f => f, StringComparer.Ordinal))
            {
                var directory = Path.GetDirectoryName(Path.Combine(folder, path));
                if (!Directory.Exists(directory))
                {
                    continue;
                }
                var wanted = Path.GetFileName(path);
                foreach (var file in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (Path.GetExtension(file) == ".meta" || Path.GetFileNameWithoutExtension(file) != wanted)
                    {
                        continue;
                    }
                    // as in Unity, an image asked for as a sprite gives its sprite
                    var asset = UnityEditor.AssetDatabase.LoadAssetAtPath("Assets" + file.Substring(assets.Length).Replace('\\', '/'), systemTypeInstance);
                    if (asset != null)
                    {
                        return asset;
                    }
                }
            }
            return null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Object.FindAll(type);
        }

        internal static Object LoadFile(string file)
        {
            if (Path.GetExtension(file) == ".prefab")
            {
                return new GameObject(Path.GetFileNameWithoutExtension(file));
            }
            if (!imageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
            {
                return TextAsset.FromFile(file);
            }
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
