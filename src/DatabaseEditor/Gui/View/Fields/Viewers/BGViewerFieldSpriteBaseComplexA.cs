/*
 * Shows the sprites of a parent asset (sprite atlas, texture or game object) as a grid of preview
 * buttons in an editor popup, and writes the clicked sprite into an entity's asset field.
 * Subclasses supply the sprite list through SpritesGetter and the write through SpriteSetter.
 * ChoseSpriteByParent builds a filtered and optionally sorted array with SpriteFilter. The header
 * controls rebuild that array whenever sort, name filter or a subclass filter changes, and the
 * grid reads it on each repaint. The nested SpritesCache holds loaded sprites per loader kind and
 * empties itself once its lifetime has passed since the last clean.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using UnityEngine.U2D;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Subclasses must implement SpritesGetter and SpriteSetter; NoSprites, IsCurrent,
    /// AdditionalHeader and AdditionalFilter are optional hooks with do-nothing or name-based
    /// defaults.
    /// </summary>
    public abstract class BGSpriteEditorComplexA : BGSpriteEditor
    {
        /// <summary>
        /// The same key is passed to ShowWindowWithPosition and to the SaveWindowPosition callback,
        /// so both read and write one stored position.
        /// </summary>
        private const string PopupPositionKey = "BGSpriteChooser";

        /// <summary>
        /// Static backing field filled by Texture1X1 through ref, so one texture is shared by every
        /// instance and subclass.
        /// </summary>
        private static Texture2D _currentTexture;

        /// <summary>
        /// Instance field, so the text persists between popups opened from the same editor object;
        /// null and empty both mean no name filtering.
        /// </summary>
        private string _filter;

        /// <summary>
        /// The result must not be null: Header reads allSprites.Length on every repaint.
        /// </summary>
        protected abstract Sprite[] SpritesGetter(Object parent);

        /// <summary>
        /// Invoked for the clicked sprite just before the popup closes; atlasPath receives the
        /// parentPath given to ChoseSpriteByParent.
        /// </summary>
        protected abstract void SpriteSetter(Sprite sprite, string atlasPath, BGFieldUnityAssetA<Sprite> assetField,
            BGEntity entity, BGEntityViewContext context, BGAssetLoaderManagerA loaderManager);

        /// <summary>
        /// Outline texture for the current sprite, built once from opaque red.
        /// </summary>
        public static Texture2D CurrentTexture =>
            BGEditorUtility.Texture1X1(ref _currentTexture, () => new Color32(255, 0, 0, 255));

        public override bool ManageButtonClick => true;

        protected virtual void NoSprites()
        {
        }

        /// <summary>
        /// allSprites, cachedSpriteFilter, size and scrollView are locals captured by the popup
        /// delegate and its local functions, so they live as long as the window and a rebuild in
        /// Header is seen by ListOfSprites on the same repaint.
        /// </summary>
        public override void ChoseSpriteByParent(Object parent, Sprite current, BGEntityViewContext context,
            BGFieldUnityAssetA<Sprite> assetField,
            BGEntity entity,
            BGAssetLoaderManagerA loaderManager, string parentPath, Action<BGPopup> additionalGui)
        {
            //init local stuff
            var allSprites = SpritesGetter(parent);

            //init attributes
            var cachedSpriteFilter = SpriteFilter(allSprites);
            // Starts from the stored preference; the slider in Header updates both this local and
            // the preference.
            var size = BGEditorPrefs.SpritePreviewSize;

            // Created once per popup, outside the GUI delegate, so the scroll position survives
            // repaints.
            var scrollView = new BGScrollView();

            string title;
            // Type patterns do not match null, so a null parent, like any other type, falls to the
            // empty title.
            switch (parent)
            {
                case SpriteAtlas _:
                    title = BGTexts.Instance.SpriteAtlasChoser + AssetDatabase.GetAssetPath(parent) +
                            BGTexts.Instance.PopuBig;
                    break;
                case Texture2D _:
                    title = BGTexts.Instance.TextureChoser + AssetDatabase.GetAssetPath(parent) +
                            BGTexts.Instance.PopuBig;
                    break;
                case GameObject _:
                    title = BGTexts.Instance.ObjectChoser + AssetDatabase.GetAssetPath(parent) +
                            BGTexts.Instance.PopuBig;
                    break;
                default:
                    title = string.Empty;
                    break;
            }

            // The window is 800 wide and 600 tall, or 700 tall when additionalGui is given, which
            // adds a tab panel under the grid.
            BGEditorUtility.ShowWindowWithPosition(
                BGPopup.GetPopup(BGTexts.Instance.SpriteChose + title,
                    delegate(BGPopup popup)
                    {
                        //ui
                        BGEditorUtility.Horizontal(BGStyle.Editor_HelpBox, Header);
                        // Grid of previews drawn inside the persistent scroll view.
                        scrollView.Gui(ListOfSprites, false, false);

                        //additional GUI
                        if (additionalGui != null)
                            BGEditorUtility.TabPanel(BGTexts.Instance.SelectSprite, () =>
                                additionalGui(popup));

                        #region helper methods
                        // Changing sort or the name filter rebuilds cachedSpriteFilter at once;
                        // size and stretch only affect drawing, so they need no rebuild.
                        void Header()
                        {
                            //sort
                            BGEditorUtility.Toggle(
                                new GUIContent(BGTexts.Instance.SortByName, BGTexts.Instance.SortByName),
                                BGEditorPrefs.SortSpritesAlphabetical, sort =>
                                {
                                    BGEditorPrefs.SortSpritesAlphabetical = sort;
                                    // Sorting happens inside SpriteFilter, so the preference is
                                    // written first and then the array is rebuilt.
                                    cachedSpriteFilter = SpriteFilter(allSprites);
                                });

                            GUILayout.Space(4);

                            //size
                            BGEditorUtility.Label(BGTexts.Instance.PreviewSize, 50);
                            // The slider yields a float from 64 to 148; the cast truncates it,
                            // e.g. 100.7 becomes 100.
                            var newSize = (int) GUILayout.HorizontalSlider(size, 64, 148,
                                GUILayout.Width(80));
                            // Writes the preference only on a real change, not on every repaint.
                            if (newSize != size)
                            {
                                size = newSize;
                                BGEditorPrefs.SpritePreviewSize = size;
                            }

                            GUILayout.Space(4);

                            //stretch
                            var stretch = GUILayout.Toggle(BGEditorPrefs.SpritePreviewStretch,
                                BGTexts.Instance.PreviewStretch, BGStyle.Editor_toggle);
                            // Same change-only write as for size.
                            if (BGEditorPrefs.SpritePreviewStretch != stretch)
                                BGEditorPrefs.SpritePreviewStretch = stretch;

                            GUILayout.Space(4);

                            //filter
                            BGEditorUtility.Label(BGTexts.Instance.FilterByName);
                            // A null filter is shown as empty text; after Clear sets null, the
                            // next repaint returns "" which differs from null, so _filter becomes
                            // "" and the array is rebuilt once more with no filter.
                            var filter = GUILayout.TextField(_filter ?? string.Empty,
                                BGStyle.Editor_textField, GUILayout.Width(80));
                            // string.Equals is ordinal and case-sensitive, so changing only the
                            // case of the filter also triggers a rebuild.
                            if (!string.Equals(filter, _filter))
                            {
                                _filter = filter;
                                cachedSpriteFilter = SpriteFilter(allSprites);
                            }


                            // The clear button is disabled when there is nothing to clear, and its
                            // style shows whether a filter is active.
                            var isEmpty = string.IsNullOrEmpty(_filter);
                            using (BGUsingEditor.DisableGUI(isEmpty))
                            {
                                var style = isEmpty ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive;
                                const int buttonSize = 19;
                                // Copies the style so fixing the size to 19x19 does not change the
                                // shared BGStyle instance.
                                style = new GUIStyle(style)
                                {
                                    fixedHeight = buttonSize,
                                    fixedWidth = buttonSize
                                };
                                if (GUILayout.Button(string.Empty, style, BGEditorUtility.GetOptions(buttonSize, buttonSize)))
                                {
                                    _filter = null;
                                    cachedSpriteFilter = SpriteFilter(allSprites);
                                }
                            }

                            //number of visible/invisible
                            var visible = cachedSpriteFilter?.Length ?? 0;
                            GUIStyle countStyle;
                            // Shows visible/total, e.g. "12/40", in red whenever filters hide any
                            // sprite; "40/40" uses the plain label style.
                            if (visible != allSprites.Length)
                            {
                                countStyle = new GUIStyle(BGStyle.Editor_label);
                                countStyle.normal.textColor = Color.red;
                            }
                            else countStyle = BGStyle.Editor_label;

                            GUILayout.Label(
                                new GUIContent($"{visible}/{allSprites.Length}", BGTexts.Instance.FiltredSpritesPrompt),
                                countStyle);


                            //additional filter
                            if (AdditionalHeader()) cachedSpriteFilter = SpriteFilter(allSprites);

                            // Pushes the header controls to the left; the AdditionalHeader call
                            // above rebuilds the array when the subclass reports that its filter
                            // changed.
                            GUILayout.FlexibleSpace();
                        }

                        void ListOfSprites()
                        {
                            // With no visible sprites, a set name filter gets a warning quoting
                            // it; otherwise the NoSprites hook draws whatever the subclass wants.
                            if (cachedSpriteFilter == null || cachedSpriteFilter.Length == 0)
                            {
                                if (!string.IsNullOrEmpty(_filter))
                                    BGEditorUtility.HelpBox(BGTexts.Instance.NoSpritesWiTemplate +
                                                            _filter +
                                                            BGTexts.Instance.NoSpritesAtlasHelpMessage,
                                        MessageType.Warning);
                                else
                                    NoSprites();
                                return;
                            }


                            const int space = 4;

                            // len is the number of extra cells per row after the first, out of 774
                            // pixels: size 64 gives floor(774/68) - 1 = 10, so 11 per row; size
                            // 148 gives floor(774/152) - 1 = 4, so 5 per row.
                            var len = (int) Mathf.Floor(774f / (size + space)) - 1;
                            // The delegate captures the loop variable i itself, so i = end inside
                            // it moves this loop; with the i++ the next row starts at end + 1.
                            for (var i = 0; i < cachedSpriteFilter.Length; i++)
                            {
                                BGEditorUtility.Horizontal(delegate
                                    {
                                        var end = i + len;
                                        // Clamps the last row, e.g. 25 sprites with len 10 give
                                        // rows 0-10, 11-21 and 22-24.
                                        if (end >= cachedSpriteFilter.Length) end = cachedSpriteFilter.Length - 1;
                                        for (var j = i; j <= end; j++)
                                        {
                                            var sprite = cachedSpriteFilter[j];
                                            var name = GetSpriteName(sprite);

                                            //thing
                                            var options = BGEditorUtility.GetOptions(size, size + 64);
                                            // Each cell is a blank button size wide and size + 64
                                            // tall; the preview and label are drawn over its rect
                                            // afterwards.
                                            var btn = GUILayout.Button(string.Empty, BGStyle.Button,
                                                options);

                                            //texture
                                            var btnRect = GUILayoutUtility.GetLastRect();
                                            // Insets the preview by 2 pixels, e.g. size 64 gives a
                                            // 60x60 square at the button's top-left plus (2, 2).
                                            var innerRect = new Rect(btnRect)
                                            {
                                                x = btnRect.x + 2,
                                                y = btnRect.y + 2,
                                                width = size - 4,
                                                height = size - 4
                                            };

                                            // If DrawSprite throws, the whole texture is drawn in
                                            // the preview square instead of the sprite's region.
                                            try
                                            {
                                                DrawSprite(innerRect, sprite, BGEditorPrefs.SpritePreviewStretch);
                                            }
                                            catch
                                            {
                                                GUI.DrawTexture(innerRect, sprite.texture);
                                            }


                                            //if current
                                            if (IsCurrent(current, sprite.name))
                                                DrawIsCurrentRect(btnRect);

                                            //label below
                                            var labelRect = new Rect(btnRect) {
                                                height = size,
                                                y = btnRect.y + size
                                            };

                                            // The label rect starts right under the preview
                                            // square; wordWrap lets long names use several lines.
                                            GUI.Label(labelRect, name,
                                                new GUIStyle(BGStyle.Editor_label) {wordWrap = true});


                                            //space
                                            GUILayout.Space(space);

                                            //on selected
                                            if (btn)
                                            {
                                                // Writes the choice, then closes; the remaining
                                                // cells of this row are still drawn in this pass.
                                                SpriteSetter(sprite, parentPath, assetField, entity, context,
                                                    loaderManager);
                                                popup.Close();
                                            }
                                        }

                                        // Hands the last drawn index back to the outer loop.
                                        i = end;
                                    }
                                );
                                // Vertical gap between rows.
                                GUILayout.Space(4);
                            }
                        }

                        #endregion
                    }, null, window => BGEditorUtility.SaveWindowPosition(window, PopupPositionKey)),
                PopupPositionKey, 800, additionalGui == null ? 600 : 700);
        }

        /// <summary>
        /// Matches by name only, so every sprite sharing the current sprite's name is outlined; a
        /// null current matches none.
        /// </summary>
        protected virtual bool IsCurrent(Sprite current, string spriteName)
        {
            return current != null && current.name == spriteName;
        }


        //additional filter support

        protected virtual bool AdditionalHeader()
        {
            // Return true when an extra header control changed its filter; Header then rebuilds
            // the array.
            return false;
        }

        /// <summary>
        /// Receives the full source and the list left after name filtering; removals from list take
        /// effect, and it runs before sorting.
        /// </summary>
        protected virtual void AdditionalFilter(Sprite[] allSprites, List<Sprite> list)
        {
        }


        /// <summary>
        /// Works on a copy, so source is not changed; matching is a case-insensitive substring
        /// test, e.g. filter "ICO" keeps "big_icon", and sprites with an empty name are dropped
        /// only while a filter is set.
        /// </summary>
        private Sprite[] SpriteFilter(Sprite[] source)
        {
            var sprites = new List<Sprite>(source);
            if (!string.IsNullOrEmpty(_filter))
            {
                sprites.RemoveAll(info =>
                {
                    var name = GetSpriteName(info);
                    if (string.IsNullOrEmpty(name)) return true;
                    return name.IndexOf(_filter,
                               StringComparison.OrdinalIgnoreCase) <
                           0;
                });
            }

            AdditionalFilter(source, sprites);

            // Sorts only when the preference is on and there are at least two sprites.
            if (BGEditorPrefs.SortSpritesAlphabetical && sprites.Count > 1) Sort(sprites);

            return sprites.ToArray();
        }

        protected static void Sort(List<Sprite> list)
        {
            // Ordinal order on sprite.name, so uppercase comes first, e.g. "Zed" before "apple";
            // the name filter uses GetSpriteName instead.
            list.Sort((first, second) => string.CompareOrdinal(first.name, second.name));
        }

        /// <summary>
        /// Draws four strips 2 pixels thick along the inside of the left, right, top and bottom
        /// edges of rect.
        /// </summary>
        private void DrawIsCurrentRect(Rect rect)
        {
            const int thickness = 2;
            var texture = CurrentTexture;
            var texCoords = new Rect(0, 0, 1, 1);
            GUI.DrawTextureWithTexCoords(new Rect(rect) {width = thickness}, texture, texCoords);
            GUI.DrawTextureWithTexCoords(new Rect(rect) {x = rect.xMax - thickness, width = thickness}, texture, texCoords);
            GUI.DrawTextureWithTexCoords(new Rect(rect) {height = thickness}, texture, texCoords);
            GUI.DrawTextureWithTexCoords(new Rect(rect) {y = rect.yMax - thickness, height = thickness}, texture, texCoords);
        }

        /// <summary>
        /// Turns the sprite's pixel rect into 0-1 texture coordinates, e.g. rect (128, 64, 64, 32)
        /// in a 512x256 texture gives (0.25, 0.25, 0.125, 0.125).
        /// </summary>
        private void DrawSprite(Rect rect, Sprite sprite, bool stretch)
        {
            var textureSize = new Vector2(sprite.texture.width, sprite.texture.height);
            var spriteSize = new Vector2(sprite.textureRect.width, sprite.textureRect.height);
            var texCoords = sprite.textureRect;
            texCoords.x /= textureSize.x;
            texCoords.width /= textureSize.x;
            texCoords.y /= textureSize.y;
            texCoords.height /= textureSize.y;

            // Without stretch, keeps the aspect ratio and centres the result, e.g. a 64x32 sprite
            // in a 60x60 rect gets scale min(0.9375, 1.875) = 0.9375 and draws at 60x30.
            if (!stretch)
            {
                var scale = Mathf.Min(rect.width / spriteSize.x, rect.height / spriteSize.y);
                var center = rect.center;
                rect.width = spriteSize.x * scale;
                rect.height = spriteSize.y * scale;
                rect.center = center;
            }

            GUI.DrawTextureWithTexCoords(rect, sprite.texture, texCoords);
        }



        #region sprite cache


        /// <summary>
        /// Keeps separate maps for Resources, Addressables and all other loaders, keyed by full
        /// sprite path; the whole cache is emptied on lookup once its lifetime has passed since the
        /// last clean.
        /// </summary>
        protected class SpritesCache
        {
            private readonly double _cacheLifeTime;

            private readonly Dictionary<string, ACacheBox> _resourceCache = new Dictionary<string, ACacheBox>();

            private readonly Dictionary<string, ACacheBox> _resources =
                new Dictionary<string, ACacheBox>();


            /// <summary>
            /// Starts at 0, so the first lookup after the lifetime has passed since editor startup
            /// clears the cache.
            /// </summary>
            private double _lastClean;

            private readonly Dictionary<string, ACacheBox> _unityAddressables =
                new Dictionary<string, ACacheBox>();

            internal SpritesCache()
            {
                // The default lifetime is a random value of 1.4 to 1.6 seconds.
                _cacheLifeTime = UnityEngine.Random.Range(1.4f, 1.6f);
            }

            internal SpritesCache(double time)
            {
                _cacheLifeTime = time;
            }

            /// <summary>
            /// Returns false for a missing entry and also for an entry with a null Sprite, so
            /// callers reload it; value is still set in the latter case.
            /// </summary>
            internal bool TryGetValue(string key, BGAssetLoaderA loader, out ACacheBox value)
            {
                //try fetch from cache, if not, return false
                if (EditorApplication.timeSinceStartup > _lastClean + _cacheLifeTime) Clear();
                if (!Fetch(loader).TryGetValue(key, out value)) return false;

                //if there is no sprite, it needs to be reloaded
                return value?.Sprite != null;
            }

            /// <summary>
            /// Any loader that is neither Resources nor Addressables, null included, shares the
            /// _resources map.
            /// </summary>
            private Dictionary<string, ACacheBox> Fetch(BGAssetLoaderA value)
            {
                switch (value)
                {
                    case BGAssetLoaderResources _:
                        return _resourceCache;
                    case BGAssetLoaderAddressables _:
                        return _unityAddressables;
                }

                return _resources;
            }


            public void Clear()
            {
                // Resets the lifetime window from the current editor time.
                _lastClean = EditorApplication.timeSinceStartup;
                _resources.Clear();
                _unityAddressables.Clear();
                _resourceCache.Clear();
            }

            public void Add(BGAssetLoaderA loader, string fullPath, Object parent, Sprite sprite)
            {
                // Overwrites any entry for the same path; a null sprite is stored too, and
                // TryGetValue treats it as a miss.
                Fetch(loader)[fullPath] = new ACacheBox {Parent = parent, Sprite = sprite};
            }

            internal class ACacheBox
            {
                public Object Parent;
                public Sprite Sprite;
            }
        }

        #endregion
    }
}
