/*
 * Routes sprite field edits to one of four sprite editors according to what the user supplied. A
 * SpriteAtlas goes to the atlas editor. A sprite, texture or GameObject goes to the single or
 * multiple editor, chosen by its importer's sprite mode, with PSB importers read through
 * reflection. Before routing, the field's location constraint is checked against the kind of
 * location about to be stored. ShowNoValue draws an empty value through the no-protocol editor.
 */
using System;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.U2D;
using UnityEngine;
using UnityEngine.U2D;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSpriteEditors
    {
        /// <summary>
        /// Order matters: the named properties and GetEditor pick editors by their position in this
        /// array.
        /// </summary>
        private readonly BGSpriteEditor[] _spriteEditors = new BGSpriteEditor[]
        {
            new BGSpriteEditorSingle(),
            new BGSpriteEditorMultiple(),
            new BGSpriteEditorSpriteAtlas(),
            new BGSpriteEditorNoProtocol()
        };

        private BGSpriteEditor SingleSpriteEditor => _spriteEditors[0];
        private BGSpriteEditor MultipleSpriteEditor => _spriteEditors[1];

        private BGSpriteEditor NoProtocolSpriteEditor => _spriteEditors[3];

        private BGSpriteEditor AtlasSpriteEditor => _spriteEditors[2];

        /// <summary>
        /// Runs in a fixed order: a type check, path resolution through the field's loader, then
        /// editor selection with constraint checks, and finally the chosen editor's OnDrag.
        /// Resolution errors go to Exit with the loader name and the exception message.
        /// </summary>
        public void OnDragValue(BGEntityViewContext context, BGFieldUnityAssetA<Sprite> field,
            BGEntity entity, Object obj, BGAssetLoaderManagerA loaderManager)
        {
            BGEditorUtility.ExitIf(!(obj is SpriteAtlas) && !(obj is Sprite) && !(obj is Texture2D) && !(obj is GameObject),
                BGL.Template21, obj.GetType().FullName);

            string assetPath = null;
            try
            {
                assetPath = loaderManager.ResolvePath(field.AssetLoader, obj);
            }
            catch (Exception e)
            {
                BGEditorUtility.Exit(BGL.Template22, field.AssetLoader.Name, e.Message);
            }

            BGSpriteEditor spriteEditor = null;
            try
            {
                // The cast sits inside the try, so a field of another type is reported like any
                // other failure.
                var spriteField = (BGFieldUnitySprite) field;
                if (obj is SpriteAtlas)
                {
                    NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.SpriteAtlas);
                    spriteEditor = AtlasSpriteEditor;
                }
                else if (obj is Texture2D || obj is GameObject)
                {
                    //image
                    var imageAssetPath = AssetPath(obj);
                    // The importer is found from the object's project asset path, not from the
                    // path the loader resolved.
                    var assetImporter = AssetImporter.GetAtPath(imageAssetPath);
                    if (assetImporter == null)
                        throw new Exception(BGL.Template23 + imageAssetPath);

                    spriteEditor = CheckConstraints(assetImporter, spriteField, imageAssetPath);
                }
                else
                {
                    var sprite = (Sprite) obj;
                    // Sprites with no project asset path are rejected.
                    if (string.IsNullOrEmpty(AssetDatabase.GetAssetPath(sprite)))
                        throw new BGException(BGL.Template24);
                    if (SingleSprite(sprite))
                    {
                        NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.SingleSprite);
                        spriteEditor = SingleSpriteEditor;
                    }
                    else
                    {
                        NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.MultipleSprites);
                        spriteEditor = MultipleSpriteEditor;
                    }
                }
            }
            catch (Exception e)
            {
                // ExitGUIException is rethrown unchanged so that Unity can end the current GUI
                // pass; any other exception is logged and then reported.
                if (e is ExitGUIException)
                    throw;

                Debug.LogException(e);
                BGEditorUtility.Exit(e.Message);
            }

            spriteEditor.OnDrag(context, field, entity, loaderManager, obj, assetPath);
        }

        /// <summary>
        /// Accepts only texture importers and PSB importers, and both must use the Sprite texture
        /// type; the sprite mode then picks the editor. Any other importer leaves the editor null
        /// and is rejected.
        /// </summary>
        private BGSpriteEditor CheckConstraints(AssetImporter assetImporter, BGFieldUnitySprite spriteField, string path)
        {
            BGSpriteEditor spriteEditor = null;
            if (assetImporter is TextureImporter textureImporter)
            {
                if (textureImporter.textureType != TextureImporterType.Sprite)
                    throw new BGException(BGL.Template25);

                spriteEditor = CheckConstraints(textureImporter.spriteImportMode, spriteField, path);
            }
            else if (IsPsb(assetImporter))
            {
                var settings = GetPsbSettings(assetImporter);
                if (settings.textureType != TextureImporterType.Sprite)
                    throw new Exception(BGL.Template26);
                spriteEditor =
                    CheckConstraints((SpriteImportMode) settings.spriteMode, spriteField, path);
            }

            if (spriteEditor == null)
                throw new Exception(BGL.Template27 + assetImporter.GetType().FullName);

            return spriteEditor;
        }


        /// <summary>
        /// Single mode needs a Sprite sub-asset at the path, and Multiple goes to the multiple
        /// editor. Any other mode, such as None or Polygon, throws.
        /// </summary>
        private BGSpriteEditor CheckConstraints(SpriteImportMode mode, BGFieldUnitySprite spriteField, string path)
        {
            BGSpriteEditor spriteEditor;
            switch (mode)
            {
                case SpriteImportMode.Single:
                    NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.SingleSprite);

                    var subSprite = AssetDatabase.LoadAllAssetsAtPath(path).First(c => c is Sprite);
                    if (subSprite == null)
                        throw new BGException(BGL.Template28, path);

                    spriteEditor = SingleSpriteEditor;
                    break;
                case SpriteImportMode.Multiple:
                    NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.MultipleSprites);
                    spriteEditor = MultipleSpriteEditor;
                    break;
                default:
                    throw new Exception(BGL.Template29 + mode);
            }

            return spriteEditor;
        }

        //psb doesn't even implement importer interface
        public static TextureImporterSettings GetPsbSettings(AssetImporter assetImporter)
        {
            // Reads the settings with BGPrivate.GetField, using a field name held in BGL, not
            // through a public API.
            return BGPrivate.GetField<TextureImporterSettings>(assetImporter, BGL.Template2);
        }

        public static bool IsPsb(AssetImporter assetImporter)
        {
            // PSB importers are recognised by their full type name, so no reference to their type
            // is needed at compile time.
            return assetImporter.GetType().FullName == BGL.Template42;
        }

        /// <summary>
        /// Tries the path as a SpriteAtlas first. Anything else must load as some Object, and it is
        /// sent to the single or multiple editor according to its importer's sprite mode.
        /// </summary>
        public void OnFileChosen(BGEntityViewContext context, BGFieldUnitySprite spriteField,
            BGEntity entity, BGAssetLoaderManagerA loaderManager, string newPath)
        {
            var atlas = loaderManager.TryToLoad<SpriteAtlas>(newPath, spriteField.AssetLoader);
            if (atlas != null)
            {
                NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.SpriteAtlas);
                AtlasSpriteEditor.OnFileChosen(context, spriteField, entity, loaderManager, atlas, newPath);
            }
            else
            {
                var file = loaderManager.TryToLoad<Object>(newPath, spriteField.AssetLoader);
                BGEditorUtility.ExitIf(file == null, BGL.Template30, spriteField.AssetLoader.GetType().Name);
                if (SingleSprite(file))
                {
                    NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.SingleSprite);
                    SingleSpriteEditor.OnFileChosen(context, spriteField, entity, loaderManager, file, newPath);
                }
                else
                {
                    NoConstraint(spriteField, BGFieldUnitySprite.LocationConstraintEnum.MultipleSprites);
                    MultipleSpriteEditor.OnFileChosen(context, spriteField, entity, loaderManager, file, newPath);
                }
            }
        }

        /// <summary>
        /// Indexes follow the array order: 0 single, 1 multiple, 2 atlas, 3 no protocol.
        /// </summary>
        public BGSpriteEditor GetEditor(int index)
        {
            return _spriteEditors[index];
        }


        /// <summary>
        /// Draws the empty state through the no-protocol editor, passing null as the value and
        /// handing back its button rect.
        /// </summary>
        public bool ShowNoValue(BGEntityViewContext context, BGFieldViewContext fieldContext,
            BGFieldUnitySprite assetField, BGAssetLoaderManagerA loaderManager, BGEntity entity, out Rect buttonRect)
        {
            return NoProtocolSpriteEditor.ShowValue(context, fieldContext, assetField, loaderManager, entity, null,
                out buttonRect);
        }

        //get asset path without resolving
        private static string AssetPath(Object obj)
        {
            // An object with no project asset path throws.
            var assetPath = AssetDatabase.GetAssetPath(obj);
            if (string.IsNullOrEmpty(assetPath))
                throw new Exception(BGL.Template31);
            return assetPath;
        }


        #region utility

        /// <summary>
        /// LocationConstraint is tested bitwise. NoConstraint allows everything; otherwise the
        /// requested kind must share a bit with it. For example, a field that allows single and
        /// multiple sprites rejects a dropped SpriteAtlas.
        /// </summary>
        private void NoConstraint(BGFieldUnitySprite spriteField, BGFieldUnitySprite.LocationConstraintEnum constraint)
        {
            if (spriteField.LocationConstraint == BGFieldUnitySprite.LocationConstraintEnum.NoConstraint)
                return;
            BGEditorUtility.ExitIf((spriteField.LocationConstraint & constraint) == 0, BGL.Template32 +
                                   constraint + BGL.Template41);
        }

        /// <summary>
        /// A texture counts as single unless its mode is Multiple, so None and Polygon count as
        /// single. A PSB counts as single only when its mode is exactly Single, and any other
        /// importer throws.
        /// </summary>
        private bool SingleSprite(Object obj)
        {
            var assetImporter = AssetImporter.GetAtPath(AssetPath(obj));

            if (assetImporter is TextureImporter textureImporter)
                return textureImporter.spriteImportMode != SpriteImportMode.Multiple;
            if (IsPsb(assetImporter)) return GetPsbSettings(assetImporter).spriteMode == (int) SpriteImportMode.Single;

            throw new Exception(BGL.Template33 + assetImporter.GetType().FullName);
        }

        #endregion
    }
}
