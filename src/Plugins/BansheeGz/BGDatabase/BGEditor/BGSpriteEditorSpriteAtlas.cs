/*
 * Edits sprite fields whose value points into a SpriteAtlas. Dropping or choosing an atlas opens
 * sprite selection among the atlas's packables, and the chosen sprite is stored as a location made
 * of the atlas path plus the sprite name. Load resolves such locations back to the atlas and the
 * sprite through a static cache, which an asset postprocessor clears after every import, delete or
 * move. A header toggle saved in editor prefs can reduce the list to one sprite per source asset.
 */
using System.Collections.Generic;
using UnityEditor;
using UnityEditor.U2D;
using UnityEngine;
using UnityEngine.U2D;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSpriteEditorSpriteAtlas : BGSpriteEditorComplexA
    {
        /// <summary>
        /// Unity calls OnPostprocessAllAssets after assets change, and clearing the whole cache
        /// there stops Load from returning atlases or sprites loaded before the change.
        /// </summary>
        private class PostProcessSprites : AssetPostprocessor
        {
            private static void OnPostprocessAllAssets(string[] importedAssets, string[] deletedAssets,
                string[] movedAssets, string[] movedFromAssetPaths)
            {
                ClearCache();
            }
        }

        //cache
        private static readonly SpritesCache Cache = new SpritesCache(double.MaxValue);

        /// <summary>
        /// Drags the atlas rather than the sprite; nothing is dragged when no atlas is attached.
        /// </summary>
        protected override void DragStart(Rect rect, BGSpriteEditor.BGSpriteWithAttributes value)
        {
            if (value.parentObject != null)
                BGEditorUtility.DragStart(rect, value.parentObject);
        }

        /// <summary>
        /// Uses the atlas's texture filter mode when the parent is a SpriteAtlas; any other parent,
        /// or any exception while reading the settings, falls back to Bilinear.
        /// </summary>
        public override FilterMode GetFilterMode(Sprite sprite, Object parentObject = null)
        {
            FilterMode mode = FilterMode.Bilinear;
            try
            {
                if(parentObject is SpriteAtlas atlas)
                    mode = BGEditorUtility.ProperFilterMode((int) atlas.GetTextureSettings().filterMode);
            }
            catch
            {
            }

            return mode;
        }

        protected override void NoSprites()
        {
            BGEditorUtility.HelpBox(BGL.Template38 +
                                  System.Environment.NewLine + BGL.Template39 + System.Environment.NewLine + 
                                  BGL.Template4 + System.Environment.NewLine + 
                                  BGL.Template40 + System.Environment.NewLine + BGL.Template5, MessageType.Warning);
        }

        /// <summary>
        /// Builds the atlas location from the atlas path and the adjusted sprite name. It stores
        /// the location's full path on the entity's row, then marks the field as last updated
        /// before checking that the path is available.
        /// </summary>
        protected override void SpriteSetter(Sprite sprite, string atlasPath,
            BGFieldUnityAssetA<Sprite> field,
            BGEntity entity, BGEntityViewContext context, BGAssetLoaderManagerA loaderManager)
        {
            var location = new BGFieldUnitySprite.SpriteLocation(BGFieldUnitySprite.LocationEnum.SpriteAtlas,
                atlasPath, GetSpriteName(sprite));
            var path = location.FullPath;
            //set value
            field.SetStoredValue(entity.Index,path);

            //update screen
            context.SetLastUpdatedFieldId(field.Id);
            CheckIfAvailable(loaderManager,field.AssetLoader, path);
        }

        /// <summary>
        /// Replaces the BGL.Template18 suffix with BGL.Template43 when the base name ends with it;
        /// IsCurrent appends BGL.Template18 back before comparing.
        /// </summary>
        protected override string GetSpriteName(Sprite sprite)
        {
            string spriteName = base.GetSpriteName(sprite);
            if (spriteName.EndsWith(BGL.Template18))
                spriteName = spriteName.Replace(BGL.Template18, BGL.Template43);

            return spriteName;
        }

        /// <summary>
        /// Sprites packed directly are taken as they are. A folder packable is searched for assets,
        /// and every Sprite sub-asset is added. Any other packable, or one whose path is not a
        /// folder, is skipped.
        /// </summary>
        protected override Sprite[] SpritesGetter(Object parent)
        {
            var packables = (parent as SpriteAtlas).GetPackables();

            var sprites = new List<Sprite>();
            foreach (var packable in packables)
            {
                if (packable is Sprite sprite)
                {
                    sprites.Add(sprite);
                    continue;
                }

                var path = AssetDatabase.GetAssetPath(packable);
                if (string.IsNullOrEmpty(path) || !AssetDatabase.IsValidFolder(path)) continue;

                foreach (var guid in AssetDatabase.FindAssets(BGL.Template19, new[] {path}))
                foreach (var spriteObject in AssetDatabase.LoadAllAssetsAtPath(AssetDatabase.GUIDToAssetPath(guid)))
                    if (spriteObject is Sprite folderSprite)
                        sprites.Add(folderSprite);
            }

            return sprites.ToArray();
        }

        /// <summary>
        /// Pings the atlas, not the sprite, and only when the value, its atlas and a path are all
        /// present.
        /// </summary>
        protected override void SelectObjectInEditor(BGSpriteWithAttributes value, string path,
            BGAssetLoaderManagerA loaderManager, BGAssetLoaderA assetFieldAssetLoader)
        {
            if (value == null || value.parentObject == null || string.IsNullOrEmpty(path))
                return;
            EditorGUIUtility.PingObject(value.parentObject);
        }


        public override void OnFileChosen(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field,
            BGEntity entity, BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
            OnDrag(context, field, entity, loaderManager, obj, assetPath);
        }


        /// <summary>
        /// Objects that are not a SpriteAtlas go to ExitIf before the atlas is passed on to sprite
        /// selection.
        /// </summary>
        public override void OnDrag(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> assetField,
            BGEntity entity,
            BGAssetLoaderManagerA loaderManager, Object obj, string assetPath)
        {
            var atlas = obj as SpriteAtlas;
            BGEditorUtility.ExitIf(atlas == null, BGL.Template44);

            ChoseSpriteByParent(atlas, null, context,
                assetField, entity, loaderManager, assetPath, null);
        }

        protected override bool IsCurrent(Sprite current, string spriteName)
        {
            if (current != null && current.name.EndsWith(BGL.Template18))
                spriteName += BGL.Template18;

            return base.IsCurrent(current, spriteName);
        }

        /// <summary>
        /// Returns true only on the pass where the toggle changes the saved preference.
        /// </summary>
        protected override bool AdditionalHeader()
        {
            GUILayout.Space(4);

            var showFirstSprite = GUILayout.Toggle(BGEditorPrefs.ShowFirstSpriteOnly,
                new GUIContent(BGL.Template41, BGL.Template34),
                BGStyle.Editor_toggle);

            if (BGEditorPrefs.ShowFirstSpriteOnly != showFirstSprite)
            {
                BGEditorPrefs.ShowFirstSpriteOnly = showFirstSprite;
                return true;
            }

            return false;
        }


        /// <summary>
        /// With the preference on, sprites are grouped by asset path. Sprites without a path are
        /// kept, groups of one keep their sprite, and larger groups keep only their first sprite
        /// after Sort. For example, A1 and A2 from one file, B from another and X with no path
        /// become X, B and the first of A1 and A2.
        /// </summary>
        protected override void AdditionalFilter(Sprite[] allSprites,List<Sprite> list)
        {
            if (!BGEditorPrefs.ShowFirstSpriteOnly || list.Count == 0) return;

            //multimap for sprites
            var sprite2 = new Dictionary<string, List<Sprite>>();
            var whiteList = new List<Sprite>();
            foreach (var sprite in list)
            {
                string path = AssetDatabase.GetAssetPath(sprite);
                if (string.IsNullOrEmpty(path))
                {
                    whiteList.Add(sprite);
                    continue;
                }

                if (!sprite2.TryGetValue(path, out var l))
                {
                    l = new List<Sprite>();
                    sprite2[path] = l;
                }

                l.Add(sprite);
            }

            list.Clear();
            list.AddRange(whiteList);
            foreach (var pair in sprite2)
            {
                if (pair.Value.Count <= 1)
                {
                    list.AddRange(pair.Value);
                    continue;
                }

                BGSpriteEditorComplexA.Sort(pair.Value);
                list.Add(pair.Value[0]);
            }
        }


        /// <summary>
        /// Only atlas locations with a non-empty atlas path are resolved. On a miss the atlas is
        /// loaded, the sprite is looked up by its sub-asset name, and both are added even when
        /// null. A hit reuses the cached pair.
        /// </summary>
        public override BGSpriteWithAttributes Load(BGAssetLoaderManagerA loaderManager,BGAssetLoaderA loader,
            BGFieldUnitySprite.SpriteLocation location)
        {
            Sprite sprite = null;
            SpriteAtlas atlas = null;
            if (location.Location == BGFieldUnitySprite.LocationEnum.SpriteAtlas &&
                !string.IsNullOrEmpty(location.AssetPath))
                if (!Cache.TryGetValue(location.FullPath,loader,out var pair))
                {
                    //loading sprite asset
                    atlas = loaderManager.TryToLoad<SpriteAtlas>(location.AssetPath,loader);
                    if (atlas != null && !string.IsNullOrEmpty(location.SubAssetPath))
                        sprite = atlas.GetSprite(location.SubAssetPath);
                    Cache.Add(loader, location.FullPath, atlas, sprite);
                }
                else
                {
                    sprite = pair.Sprite;
                    atlas = pair.Parent as SpriteAtlas;
                }

            return new BGSpriteWithAttributes(sprite, this, atlas, location);
        }

        /// <summary>
        /// The postprocessor also calls this. The cache is static, so clearing it affects every
        /// instance.
        /// </summary>
        public static void ClearCache()
        {
            Cache.Clear();
        }
    }
}
