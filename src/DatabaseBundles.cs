/*
 * Loads, inside the editor, the asset bundles referenced by database fields whose asset loader is
 * exactly the asset-bundle loader. LoadBundles walks those fields through ForEachFieldWithBundle.
 * It removes duplicate bundle names with the shared AssetBundles set and calls LoadBundle once per
 * name. The BundlesLoaded flag makes later calls return at once.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Helper class to load Asset Bundles for editor
    /// </summary>
    public static class BGAssetBundlesUtil
    {
        /// <summary>
        /// Asset bundles already processed while loading
        /// </summary>
        static readonly HashSet<string> AssetBundles = new HashSet<string>();


        /// <summary>
        /// Already loaded ?
        /// </summary>
        public static bool BundlesLoaded;

        
        /// <summary>
        /// Load all required asset bundles
        /// </summary>
        public static void LoadBundles()
        {
            // Returns early when the bundles were already loaded, when the repository is not
            // ready, or in play mode; in those cases neither the set nor the flag changes.
            if (BundlesLoaded || !BGRepo.Ok || EditorApplication.isPlaying) return;
            AssetBundles.Clear();
            
            ForEachFieldWithBundle((f, l) =>
            {
                // HashSet.Add returns false for a name already seen, so fields sharing one bundle
                // cause a single load attempt.
                if (!AssetBundles.Add(l.AssetBundle)) return;
                LoadBundle(l.AssetBundle);
            });
            
            AssetBundles.Clear();

            // The flag is set whether or not each bundle loaded, so a bundle that failed is not
            // attempted again by later calls.
            BundlesLoaded = true;
        }


        /// <summary>
        /// Load asset bundle
        /// </summary>
        /// <param name="bundle">bundle name</param>
        /// 
        /// <returns>true, if bundle was loaded or already was loaded</returns>
        public static bool LoadBundle(string bundle)
        {
            if (string.IsNullOrEmpty(bundle)) return false;

            // A bundle already loaded under the same name counts as success without reading any
            // file.
            if (AssetBundle.GetAllLoadedAssetBundles().Any(b => string.Equals(bundle, b.name))) return true;

            // FindAssets takes a search filter, so it can return assets whose names only contain
            // the string; the file-name check below keeps exact matches only.
            var ids = AssetDatabase.FindAssets(bundle);
            if (ids!=null)
                foreach (var id in ids)
                {
                    var path = AssetDatabase.GUIDToAssetPath(id);
                    if (string.IsNullOrEmpty(path)) continue;

                    var s = Path.GetFileNameWithoutExtension(path);
                    if (!string.Equals(bundle,s)) continue;

                    // Example: a match at Assets/Bundles/items.manifest becomes
                    // Assets/Bundles/items, the extensionless bundle file in the same folder.
                    path = Path.Combine(Path.GetDirectoryName(path), s);
                    if (AssetBundle.LoadFromFile(path) != null) return true;
                }


            return false;
        }

        public static void ForEachFieldWithBundle(Action<BGField, BGAssetLoaderAssetBundle> action)
        {
            BGRepo.I.ForEachField(
                f =>
                {
                    var withLoader = (BGAssetLoaderA.WithLoaderI)f;
                    // The exact type comparison skips fields whose loader is a subclass of the
                    // asset-bundle loader.
                    if (withLoader.AssetLoader.GetType() != typeof(BGAssetLoaderAssetBundle)) return;
                    var fieldLoader = (BGAssetLoaderAssetBundle)withLoader.AssetLoader;

                    action(f, fieldLoader);
                },
                field => typeof(BGAssetLoaderA.WithLoaderI).IsInstanceOfType(field));
        }
    }
}
