/*
 * Handles sprite values stored as a plain asset path. Choosing or dragging a file stores that path
 * on the entity's row and checks that it is available. Load turns a stored asset-path location
 * back into a Sprite through the loader, using a static cache shared by all instances.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSpriteEditorSingle:BGSpriteEditor
    {
        private static readonly BGFieldManagerUnityAssetA<Sprite>.CacheForAsset Cache=new BGFieldManagerUnityAssetA<Sprite>.CacheForAsset();

        public override void OnFileChosen(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field,
            BGEntity entity, BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
            OnDrag(context, field, entity, loaderManager, obj, assetPath);
        }

        public override void OnDrag(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field,
            BGEntity entity, BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
            field.SetStoredValue(entity.Index,assetPath);

            CheckIfAvailable(loaderManager,field.AssetLoader, assetPath);
        }

        public override BGSpriteWithAttributes Load(BGAssetLoaderManagerA loaderManager,BGAssetLoaderA loader,
            BGFieldUnitySprite.SpriteLocation location)
        {
            Sprite sprite = null;
            // Only asset-path locations with a non-empty path are loaded; any other location
            // yields a result whose sprite is null.
            if (location.Location == BGFieldUnitySprite.LocationEnum.AssetPath && !string.IsNullOrEmpty(location.AssetPath))
             if (!Cache.TryGet(location.FullPath,loader,out sprite))
             {
                sprite = loaderManager.TryToLoad<Sprite>(location.AssetPath,loader);
                // Add runs on every cache miss, even when the loader returned null.
                Cache.Add(loader,location.FullPath,sprite);
            }

            return new BGSpriteWithAttributes(sprite, this, null, location);
        }
    }
}
