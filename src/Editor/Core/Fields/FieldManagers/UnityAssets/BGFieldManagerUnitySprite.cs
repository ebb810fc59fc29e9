/*
 * Edits a sprite field in the database editor, where each stored string is parsed into a
 * SpriteLocation that says whether the sprite is a standalone sprite, a sprite inside a texture,
 * or a sprite inside an atlas. Edit reads the stored path, loads the sprite together with its
 * location-specific editor from the shared editors set, draws the value or an empty placeholder,
 * accepts drag-and-drop on the drawn rect, and on a click opens either a sprite chooser within the
 * parent asset or the generic popup. LoadWithAttributes is the common loading path behind Edit,
 * Load and the string validation in other managers. OnConfigEdit edits the field's
 * LocationConstraint bit flags through a context menu.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase.Editor.Language.Lang;
using UnityEditor;
using UnityEngine;
using UnityEngine.U2D;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor {
    /// <summary>Sprite manager</summary>
    public class BGFieldManagerUnitySprite : BGFieldManagerUnityAssetA<Sprite> {
        /// <summary>
        /// Holds one sprite editor per location kind; GetEditor indexes it by the integer value of
        /// the location enum, and drag-and-drop and file choice are also delegated to it.
        /// </summary>
        private readonly BGSpriteEditors editors = new BGSpriteEditors();

        /// <see cref="BGFieldManagerUnityAssetA{T}.SupportedFileFormats"/>
        public override string SupportedFileFormats => BGLanguageEditorLite.Common_Sprite;

        /// <see cref="BGFieldManagerA.Edit(BGEntityViewContext,BGField,BGEntity,BGFieldViewContext)"/>
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity,
            BGFieldViewContext fieldContext) {
            // The field handed in must be a sprite field; any other type fails on this cast.
            BGFieldUnitySprite typed = (BGFieldUnitySprite) field;
            // The loader manager is shared per loader, and BeforeEdit runs on it before any value
            // is loaded for this cell.
            BGAssetLoaderManagerA loaderManager = BGAssetLoaderManagerA.GetShared(typed.AssetLoader);
            loaderManager.BeforeEdit(typed.AssetLoader);
            string path = typed.GetStoredValue(entity.Index);
            // An empty or null stored path skips loading, so the cell falls through to the
            // no-value view.
            BGSpriteEditor.BGSpriteWithAttributes spriteWithAttributes = string.IsNullOrEmpty(path)
                ? null
                : LoadWithAttributes(loaderManager, typed.AssetLoader, path);

            Rect rect;
            // Both branches return whether the cell was clicked and output the rect they drew,
            // which the drag area and later popups reuse.
            bool clicked = spriteWithAttributes == null
                ? editors.ShowNoValue(context, fieldContext, typed, loaderManager, entity, out rect)
                : spriteWithAttributes.editor.ShowValue(context, fieldContext, typed, loaderManager, entity,
                    spriteWithAttributes, out rect);


            #region Drag'n'Drop

            // Dropping an object on the drawn value rect routes it through OnDragValue, which
            // hands it to the location-specific sprite editors.
            BGEditorUtility.DragArea<Object>(rect, obj => { OnDragValue(context, typed, entity, obj, loaderManager); });

            #endregion

            // Without a click nothing else happens in this frame, so the edit request and popups
            // below only follow a click.
            if (!clicked) return;

            // The entity and field ids are recorded on the view context before any popup opens.
            context.SetLastEditRequestEntityId(entity.Id, field.Id);

            Open(field, entity);

            BGTableFocusController.TransferFocus childRowTransferFocus = new BGTableFocusController.TransferFocus(true);


            // The parent-based chooser is used only when the loaded sprite's editor handles button
            // clicks itself and the sprite has a parent object, such as the texture or atlas it
            // came from; in every other case, including an empty value, the generic popup opens.
            if (spriteWithAttributes != null && spriteWithAttributes.editor.ManageButtonClick &&
                spriteWithAttributes.parentObject != null) {
                // The chooser lists sprites of the parent asset at the location's asset path, and
                // its popup content is drawn by PopupGui with the child-row focus transfer created
                // above.
                spriteWithAttributes.editor.ChoseSpriteByParent(spriteWithAttributes.parentObject,
                    spriteWithAttributes.sprite,
                    context, typed,
                    entity, loaderManager, spriteWithAttributes.location.AssetPath, popup => {
                        PopupGui(context, typed, entity, spriteWithAttributes.sprite,
                            path, loaderManager, popup, childRowTransferFocus);
                    });
            }
            else
                Popup(context, entity, typed, spriteWithAttributes?.sprite, path, loaderManager);
        }


        /// <see cref="BGFieldManagerUnityAssetA{T}.ShowValue"/>
        // ReSharper disable once ParameterHiding
        protected override void ShowValue(Rect rect, Sprite value) {
            // Draws the sprite preview sized to the rect height with bilinear filtering, keeping
            // the sprite's aspect ratio.
            BGSpriteEditor.ShowValueWithAspectRatio(rect, value, false, (int) rect.height,
                false, true, FilterMode.Bilinear);
        }

        /// <see cref="BGFieldManagerUnityAssetA{T}.SelectObjectInEditor"/>
        protected override void SelectObjectInEditor(Sprite value, string path, BGAssetLoaderManagerA loaderManager,
            BGAssetLoaderA assetFieldAssetLoader) {
            // With no stored path there is nothing to locate, so nothing is pinned.
            if (string.IsNullOrEmpty(path))
                return;
            BGFieldUnitySprite.SpriteLocation location = new BGFieldUnitySprite.SpriteLocation(path);
            switch (location.Location) {
                case BGFieldUnitySprite.LocationEnum.Sprite:
                case BGFieldUnitySprite.LocationEnum.Texture:
                    // Sprite and texture locations ping the sprite object itself.
                    EditorGUIUtility.PingObject(value);
                    break;
                case BGFieldUnitySprite.LocationEnum.Atlas:
                    // For atlases the SpriteAtlas asset is loaded and pinged instead of the
                    // sprite; if it cannot be loaded nothing happens.
                    Object obj = LoadSpriteObject(value, path, loaderManager, assetFieldAssetLoader);
                    if (obj == null) return;
                    EditorGUIUtility.PingObject(obj);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <see cref="BGFieldManagerUnityAssetA{T}.GetAssetPath"/>
        protected override string GetAssetPath(Sprite value, string path,
            BGAssetLoaderManagerA loaderManager,
            BGAssetLoaderA assetFieldAssetLoader) {
            // The asset path comes from whichever object LoadSpriteObject picks, so for atlas
            // sprites it is the atlas path; null comes back when that object cannot be found.
            Object obj = LoadSpriteObject(value, path, loaderManager, assetFieldAssetLoader);
            return obj != null ? AssetDatabase.GetAssetPath(obj) : null;
        }

        /// <summary>
        /// Maps the stored location to the Unity object that actually sits in the project: the
        /// sprite itself, the sprite's texture, or the SpriteAtlas loaded through the loader
        /// manager from the location's asset path.
        /// </summary>
        private static Object LoadSpriteObject(Sprite value, string path, BGAssetLoaderManagerA loaderManager,
            BGAssetLoaderA assetFieldAssetLoader) {
            BGFieldUnitySprite.SpriteLocation location = new BGFieldUnitySprite.SpriteLocation(path);
            switch (location.Location) {
                case BGFieldUnitySprite.LocationEnum.Sprite:
                    return value;
                case BGFieldUnitySprite.LocationEnum.Texture:
                    return value.texture;
                case BGFieldUnitySprite.LocationEnum.Atlas:
                    SpriteAtlas atlas = loaderManager.TryToLoad<SpriteAtlas>(location.AssetPath, assetFieldAssetLoader);
                    return atlas;
                default:
                    throw new ArgumentOutOfRangeException(BGLanguageEditorLite.Unsupported_Sprite_Location);
            }
        }

        /// <see cref="BGFieldManagerUnityAssetA{T}.ShowValue(BGEntityViewContext,BGFieldViewContext,UnityEngine.Object,BGAssetLoaderManagerA,string,BGFieldUnityAssetA{UnityEngine.Object},BGEntity,out Rect)"/>
        protected override bool ShowValue(BGEntityViewContext context, BGFieldViewContext fieldContext, Sprite value,
            BGAssetLoaderManagerA loaderManager,
            string path, BGFieldUnityAssetA<Sprite> assetField, BGEntity entity, out Rect buttonRect) {
            throw new Exception($"{BGLanguageEditorLite.Never_Used_Call}{nameof(BGFieldManagerUnitySprite)}");
        }

        /// <see cref="BGFieldManagerUnityAssetA{T}.OnDragValue"/>
        protected override void OnDragValue(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field, BGEntity entity,
            Object obj,
            BGAssetLoaderManagerA loaderManager) {
            // Dropped objects are handled by the sprite editors, which know the different location
            // kinds.
            editors.OnDragValue(context, field, entity, obj, loaderManager);
        }


        /// <see cref="BGFieldManagerUnityAssetA{T}.OnFileChosen"/>
        protected override void OnFileChosen(EditorWindow popup, BGEntityViewContext context,
            BGFieldUnityAssetA<Sprite> assetField,
            BGEntity entity, BGAssetLoaderManagerA loaderManager, string newPath) {
            // The new path is applied through the sprite editors first; the popup, when there is
            // one, is closed afterwards.
            editors.OnFileChosen(context, assetField as BGFieldUnitySprite, entity, loaderManager, newPath);
            if (popup != null)
                popup.Close();
        }

        /// <see cref="BGFieldManagerUnityAssetA{T}.Load"/>
        public override Sprite Load(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path) =>
            LoadWithAttributes(loaderManager, loader, path)?.sprite;

        /// <summary>
        /// Parses the path into a location, picks the matching editor and lets it load the sprite
        /// plus the data the editing UI needs, such as its parent object and location; Load keeps
        /// only the sprite from this result.
        /// </summary>
        public BGSpriteEditor.BGSpriteWithAttributes
            LoadWithAttributes(BGAssetLoaderManagerA loaderManager, BGAssetLoaderA loader, string path) {
            BGFieldUnitySprite.SpriteLocation location = new BGFieldUnitySprite.SpriteLocation(path);
            BGSpriteEditor editor = GetEditor(location);

            return editor.Load(loaderManager, loader, location);
        }

        private BGSpriteEditor GetEditor(BGFieldUnitySprite.SpriteLocation location) =>
            editors.GetEditor((int) location.Location);

        /// <see cref="BGFieldManagerUnityAssetA{T}.OnConfigEdit"/>
        protected override void OnConfigEdit(BGFieldUnityAssetA<Sprite> typed) {
            BGFieldUnitySprite typedSprite = typed as BGFieldUnitySprite;
            // The enum's names are read in declaration order, and names[0] stands for the
            // no-constraint state while names[i] for i of 1 or more maps to bit (i - 1) of
            // LocationConstraint.
            Array values = Enum.GetValues(typeof(BGFieldUnitySprite.LocationConstraintEnum));
            List<string> names = new List<string>();
            foreach (object value in values) names.Add(value.ToString());
            BGEditorUtility.Horizontal(() => {
                BGEditorUtility.Label($"{BGLanguageEditorLite.Allowed_Sprite_Locations}", 140);

                int value = (int) typedSprite.LocationConstraint;
                string btnValue = "";
                // Builds the button caption from the set bits; for example a constraint value of 3
                // has bits 0 and 1 set, so names[1] and names[2] are appended.
                for (int i = 1; i < names.Count; i++) {
                    string name = names[i];
                    if ((value & (1 << (i - 1))) > 0)
                        btnValue = $"{btnValue}  {name}";
                }

                // A constraint of 0 sets no bits, so the caption falls back to a fixed label.
                if (btnValue.Length == 0) btnValue = "In Project";
                if (BGEditorUtility.Button(btnValue)) {
                    GenericMenu menu = new GenericMenu();
                    // Picking item 0 clears every flag; picking item i toggles bit (i - 1) with
                    // XOR, so with a value of 1 choosing item 2 gives 1 ^ 2 = 3 and choosing item
                    // 1 gives 0.
                    GenericMenu.MenuFunction2 onSelected = obj => {
                        int index = (int) obj;
                        if (index == 0)
                            typedSprite.LocationConstraint = 0;
                        else {
                            value = value ^ (1 << (index - 1));
                            typedSprite.LocationConstraint = (BGFieldUnitySprite.LocationConstraintEnum) value;
                        }
                    };
                    for (int i = 0; i < names.Count; i++) {
                        string name = names[i];
                        // Item 0 is shown checked only when no flag is set, and every other item
                        // is checked when its bit is set.
                        bool used = i == 0 ? value == 0 : (value & (1 << (i - 1))) != 0;
                        menu.AddItem(new GUIContent(name), i == 0 ? value == 0 : used, onSelected, i);
                    }

                    menu.ShowAsContext();
                }
            });
        }
    }
}
