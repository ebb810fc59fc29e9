/*
 * Checks Unity asset fields, which store a path and load the asset through their loader. With the
 * Resources loader, paths are relative to a Resources folder and have no extension. The first test
 * writes real files into a uniquely named folder and checks loading, type filtering, missing list
 * entries and asset bundle loader settings. It then round-trips the repository through SaveAndLoad
 * and deletes the folder in finally. The second test checks that sprite and sub-object locations
 * built from parts parse back from their full path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;
using static BGDatabase.Tests.Fields.FieldTestUtil;
using Object = UnityEngine.Object;

namespace BGDatabase.Tests.Fields
{
    public class AssetFieldTests
    {
        [Fact]
        public void AssetFieldsStorePathsAndLoadThroughTheirLoader()
        {
            // A fresh name per run keeps this run's files apart from others. The Resources folder
            // sits inside a subfolder of the same name, so stored paths look like folder/icon.
            var folder = "r2_" + Guid.NewGuid().ToString("N");
            var resources = Path.Combine(Application.dataPath, folder, "Resources", folder);
            Directory.CreateDirectory(resources);
            try
            {
                File.WriteAllBytes(Path.Combine(resources, "icon.png"), new byte[0]);
                File.WriteAllText(Path.Combine(resources, "notes.txt"), "hello");

                var repo = new BGRepo();
                var meta = new BGMetaRow(repo, "Assets");
                var icon = new BGFieldUnityTexture2d(meta, "icon");
                var anything = new BGFieldUnityObject(meta, "anything");
                var textOnly = new BGFieldUnityObject(meta, "textOnly") { AssetType = typeof(TextAsset) };
                var list = new BGFieldUnityObjectList(meta, "list");
                var bundled = new BGFieldUnityPrefab(meta, "bundled") { AssetLoader = new BGAssetLoaderAssetBundle { AssetBundle = "heroes" } };
                var row = meta.NewEntity();
                icon.SetStoredValue(row.Index, folder + "/icon");
                anything.SetStoredValue(row.Index, folder + "/notes");
                // textOnly accepts only TextAsset, so pointing it at the png loads null.
                textOnly.SetStoredValue(row.Index, folder + "/icon");
                // The middle path has no file and loads as null, while the entries around it still
                // load.
                list.SetStoredValue(row.Index, new List<string> { folder + "/icon", folder + "/missing", folder + "/notes" });
                bundled.SetAssetPath(row.Index, "Assets/Heroes/knight.prefab");

                Assert.Equal("icon", icon[row.Index].name);
                Assert.Equal("hello", ((TextAsset)anything[row.Index]).text);
                Assert.Null(textOnly[row.Index]);
                Assert.Equal(new[] { "icon", null, "notes" }, list[row.Index].ConvertAll(asset => asset == null ? null : asset.name));
                // Assigning an asset object directly is rejected with BGException; values are set
                // as paths.
                Assert.Throws<BGException>(() => icon[row.Index] = new Texture2D(1, 1));

                var loaded = SaveAndLoad(repo);
                var loadedRow = loaded.GetMeta("Assets")[0];
                Assert.Equal("icon", loadedRow.Get<Texture2D>("icon").name);
                Assert.Equal(typeof(TextAsset), Field<BGFieldUnityObject>(loaded, "Assets", "textOnly").AssetType);
                // The missing path survives save and load, so the list still has 3 entries.
                Assert.Equal(3, Field<BGFieldUnityObjectList>(loaded, "Assets", "list").GetStoredValue(0).Count);
                var loadedBundled = Field<BGFieldUnityPrefab>(loaded, "Assets", "bundled");
                Assert.Equal("heroes", ((BGAssetLoaderAssetBundle)loadedBundled.AssetLoader).AssetBundle);
                Assert.Equal("Assets/Heroes/knight.prefab", loadedBundled.GetAssetPath(0));
                Assert.Contains(typeof(BGAssetLoaderResources), BGAssetLoaderA.LoaderTypes);
            }
            finally
            {
                // Removes the whole folder, Resources included, whether or not the asserts passed.
                Directory.Delete(Path.Combine(Application.dataPath, folder), true);
            }
        }

        [Fact]
        public void SubAssetLocationsReadBackTheirParts()
        {
            // An Atlas location written out to its full path parses back as SpriteAtlas, with the
            // same asset path and sprite name.
            var atlas = new BGFieldUnitySprite.SpriteLocation(BGFieldUnitySprite.LocationEnum.Atlas, "UI/atlas", "coin");
            var read = new BGFieldUnitySprite.SpriteLocation(atlas.FullPath);
            Assert.Equal(BGFieldUnitySprite.LocationEnum.SpriteAtlas, read.Location);
            Assert.Equal("UI/atlas", read.AssetPath);
            Assert.Equal("coin", read.SubAssetPath);
            // A path with no sub-asset part is an AssetPath location, and its full path is the
            // path itself.
            var plain = new BGFieldUnitySprite.SpriteLocation("UI/coin");
            Assert.Equal(BGFieldUnitySprite.LocationEnum.AssetPath, plain.Location);
            Assert.Equal("UI/coin", plain.FullPath);
            var sub = new BGFieldUnityObject.AssetLocation(new BGFieldUnityObject.AssetLocation(BGFieldUnityObject.AssetLocationEnum.SubObject, "Models/hero", "mesh").FullPath);
            Assert.Equal(BGFieldUnityObject.AssetLocationEnum.SubObject, sub.Location);
            Assert.Equal("Models/hero", sub.AssetPath);
            Assert.Equal("mesh", sub.SubAssetPath);
        }
    }
}
