/*
 * Sprite editor for sprites stored as sub-assets inside another asset file, with the stored value
 * being the parent asset's path plus the sprite's name. Dropping a sprite stores it at once, while
 * dropping or choosing any other object opens the grid picker of the base class. Load resolves a
 * stored location by loading the parent and all of its sprites and picking one by name, and keeps
 * the result in a static SpritesCache shared by every instance.
 */
using System.Linq;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSpriteEditorMultiple : BGSpriteEditorComplexA
    {
        /// <summary>
        /// Static, so all instances share one cache and its lifetime.
        /// </summary>
        private static readonly SpritesCache Cache = new SpritesCache();

        //actions
        public override void OnDrag(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> assetField,
            BGEntity entity,
            BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
            // A dropped object that is not a Sprite is treated as a parent and opens the picker
            // with no current sprite.
            var sprite = obj as Sprite;
            if (sprite == null)
            {
                ChoseSpriteByParent(obj, null, context, assetField, entity, loaderManager, assetPath, null);
                return;
            }

            // The location records the parent asset path and the sprite's name; only its FullPath
            // string is stored in the field.
            var location = new BGFieldUnitySprite.SpriteLocation(BGFieldUnitySprite.LocationEnum.SubAssetInaccessible,
                assetPath,
                GetSpriteName(sprite));
            assetField.SetStoredValue(entity.Index, location.FullPath);

            CheckIfAvailable(loaderManager, assetField.AssetLoader, location.FullPath);
        }

        public override void OnFileChosen(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> assetField,
            BGEntity entity,
            BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
            // Picking a file always opens the picker; a null object exits first.
            BGEditorUtility.ExitIf(obj == null, "no valid Resources game object to work with");
            ChoseSpriteByParent(obj, null, context, assetField, entity, loaderManager, assetPath, null);
        }


        //edit
        public override BGSpriteWithAttributes Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader,
            BGFieldUnitySprite.SpriteLocation location)
        {
            Sprite sprite = null;
            Object parent = null;

            // Only SubAssetInaccessible locations with both paths set are resolved; every other
            // location returns a null sprite and parent.
            if (location.Location == BGFieldUnitySprite.LocationEnum.SubAssetInaccessible &&
                !string.IsNullOrEmpty(location.AssetPath) && !string.IsNullOrEmpty(location.SubAssetPath))
            {
                // On a miss, loads the parent and all its sprites and takes the first whose name
                // equals SubAssetPath; the result is cached even when no sprite matched.
                if (!Cache.TryGetValue(location.FullPath, loader, out var tuple))
                {
                    parent = loaderManager.TryToLoad<Object>(location.AssetPath, loader);
                    var all = loaderManager.TryToLoadAll<Sprite>(location.AssetPath, loader);
                    if (all != null && all.Length > 0)
                        foreach (var obj in all)
                            if (obj.name == location.SubAssetPath)
                            {
                                sprite = obj;
                                break;
                            }

                    Cache.Add(loader, location.FullPath, parent, sprite);
                }
                else
                {
                    sprite = tuple.Sprite;
                    parent = tuple.Parent;
                }
            }

            return new BGSpriteWithAttributes(sprite, this, parent, location);
        }

        //editor
        protected override Sprite[] SpritesGetter(Object parent)
        {
            // Collects every asset stored at the parent's path and keeps the Sprite ones, so a
            // texture split into sprites yields all of them.
            var assets = AssetDatabase.LoadAllAssetsAtPath(AssetDatabase.GetAssetPath(parent));
            return assets.OfType<Sprite>().ToArray();
        }

        protected override void SpriteSetter(Sprite sprite, string texturePath, BGFieldUnityAssetA<Sprite> assetField,
            BGEntity entity,
            BGEntityViewContext context, BGAssetLoaderManagerA loaderManager)
        {
            var location = new BGFieldUnitySprite.SpriteLocation(BGFieldUnitySprite.LocationEnum.SubAssetInaccessible,
                texturePath,
                GetSpriteName(sprite));
            // Stores the same FullPath form as OnDrag, so Load resolves both alike.
            assetField.SetStoredValue(entity.Index, location.FullPath);
            context.SetLastUpdatedFieldId(assetField.Id);

            CheckIfAvailable(loaderManager, assetField.AssetLoader, location.FullPath);
        }
    }
}
