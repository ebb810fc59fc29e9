/*
 * Stores Unity asset references into database asset fields from editor code. The generic SetAsset
 * first gets the loader path through ResolvePath, then picks what to store by field kind. Sprite
 * fields store a bare path for single-mode textures, or the path plus the sprite name for
 * multiple-mode textures. Object fields store the path plus the sub-asset name for nested assets,
 * and any other field stores the path after an instance-of-type check. The atlas overload stores
 * an atlas location with the sprite name, and sprite constraints are checked through
 * ResolveLocationConstrinats before the value is stored.
 */
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;
using UnityEngine.U2D;

// ReSharper disable once CheckNamespace
namespace BansheeGz.BGDatabase.Editor
{
    /**<summary>extensions, Editor side</summary>*/
    [PublicAPI]
    public static class BGEditorAssemblyExtensions
    {


        /**<summary>use it to set an asset</summary>*/
        [PublicAPI]
        public static void SetAsset<T>(this BGFieldUnityAssetA<T> field, int entityIndex, T value) where T : Object
        {

            // A null value clears the stored value and skips path resolution, so clearing works
            // even when the loader cannot resolve anything.
            if (value == null)
            {
                field.SetStoredValue(entityIndex, null);
                return;
            }

            // Resolved once before the switch, so every branch works from the same loader path;
            // ResolvePath throws rather than returning an empty path.
            string path = ResolvePath(field.AssetLoader, value);

            switch (field)
            {
                case BGFieldUnitySprite unitySprite:

                    if (!(value is Sprite))
                    {

                        throw new BGException("value of field {0} cannot be assigned with a {1}, because it is not a Sprite", field.FullName, value.GetType().FullName);
                    }

                    var sprite = (Sprite)(Object)value;

                    var assetPath = AssetDatabase.GetAssetPath(sprite);

                    if (string.IsNullOrEmpty(path))
                    {
                        throw new BGException("Folder for sprite {0} cannot be found", value);

                    }

                    var unitySprite2 = (BGFieldUnitySprite)(object)field;
                    var textureImporter = AssetImporter.GetAtPath(assetPath) as TextureImporter;
                    // Multiple mode means one texture holds several sprites, so the path alone
                    // would not identify which one was assigned.
                    var mode = textureImporter.spriteImportMode;

                    //not a multiple sprite - store the path only
                    if (mode != SpriteImportMode.Multiple)
                    {
                        // Single-sprite storage must be allowed by the field's location constraint
                        // before the bare path is written.
                        ResolveLocationConstrinats(unitySprite2, BGFieldUnitySprite.LocationConstraintEnum.SingleSprite);
                        field.SetStoredValue(entityIndex, path);
                        return;
                    }

                    //multiple sprite - store the path with the sprite name
                    ResolveLocationConstrinats(unitySprite2, BGFieldUnitySprite.LocationConstraintEnum.MultipleSprites);

                    // The location combines the folder path with the sprite name, so FullPath
                    // points at one sprite inside the texture, not the texture as a whole.
                    var location = new BGFieldUnitySprite.SpriteLocation(BGFieldUnitySprite.LocationEnum.Folder, path, sprite.name);
                    var fullpath = location.FullPath;
                    field.SetStoredValue(entityIndex, fullpath);
                    break;

                case BGFieldUnityObject unityObject:

                    var type = unityObject.AssetType;
                    // An exact type match always passes; a different type passes only when the
                    // field allows subclasses and the value really is a subclass.
                    if (type != null && type != value.GetType())
                    {
                        if (!unityObject.AllowSubclasses)
                        {
                            throw new BGException("Cannot assign a value of the type {0} to the field {1}, required type is {2}", value.GetType().FullName, field.FullName, type.FullName);
                        }

                        if (!value.GetType().IsSubclassOf(type))
                        {
                            throw new BGException("Cannot assign a value of the type {0} to the field {1}, required type is {2}", value.GetType().FullName, field.FullName, type.FullName);

                        }
                    }


                    // If the main asset loaded from the value's own asset path is a different
                    // object, the value is a nested sub-asset, so its name is stored alongside the
                    // path.
                    var value4 = value;
                    //nested asset
                    if (!Equals(AssetDatabase.LoadAssetAtPath<Object>(AssetDatabase.GetAssetPath(value4)), value4))
                    {
                        var location2 = new BGFieldUnityObject.AssetLocation(BGFieldUnityObject.AssetLocationEnum.Folder, path, value4.name);
                        field.SetStoredValue(entityIndex, location2.FullPath);
                        break;
                    }


                    //simple one, outside
                    field.SetStoredValue(entityIndex, path);

                    break;

                // Unlike the object branch, IsInstanceOfType accepts subclasses without any field
                // setting.
                default:
                    //AssetPath
                    if (!field.AssetType.IsInstanceOfType(value))
                    {
                        throw new BGException("Cannot assign a value of the type {0} to the field {1}, required type is {2}", value.GetType().FullName, field.FullName, field.AssetType.FullName);
                    }

                    field.SetAssetPath(entityIndex, path);

                    break;
            }

        }


        /**<summary>assign value from atlas</summary>*/
        [PublicAPI]
        public static void SetAsset(this BGFieldUnitySprite field, int entityIndex, SpriteAtlas atlas, string spriteName)
        {

            //clear if "empty" values
            if (atlas == null|| string.IsNullOrEmpty(spriteName))
            {
                // A null atlas or an empty sprite name clears the value instead of throwing.
                field.SetStoredValue(entityIndex, null);
                return;
            }

            var path = ResolvePath(field.AssetLoader, atlas);

            //check if sprite exists
            var sprite = atlas.GetSprite(spriteName);
            // The lookup only validates the name; what gets stored is the atlas path plus the
            // sprite name, not the sprite itself.
            if (sprite == null)
            {
                throw new BGException("Sprite " + spriteName + " is not found in the atlas");
            }

            field.SetAssetPath(entityIndex, new BGFieldUnitySprite.SpriteLocation(BGFieldUnitySprite.LocationEnum.Atlas, path, spriteName).FullPath);
        }


        /// <summary>
        /// Resources and Addressables loaders get a new manager each call, and any other loader
        /// gets one looked up by its runtime type. Throws when no manager is found or the resolved
        /// path is empty, so callers never receive an empty path.
        /// </summary>
        public static string ResolvePath<T>(BGAssetLoaderA loader, T value) where T : Object
        {
            //get path
            BGAssetLoaderManagerA manager = loader switch
            {
                BGAssetLoaderResources _ => new BGAssetLoaderManagerResources(),
                BGAssetLoaderAddressables _ => new BGAssetLoaderManagerAddressables(),
                _ => BGAssetLoaderManagerA.GetManager(loader.GetType())
            };
            if (manager == null) throw new BGException("Unknown AssetLoader, contact BGDatabase vendor and provide additional info");

            string path = manager.ResolvePath(loader, value);
            if (string.IsNullOrEmpty(path)) throw new BGException("Cannot resolve path for object {0}, check if asset loader {1} configured correctly", value, manager.GetType().Name);

            return path;
        }


        /// <summary>
        /// LocationConstraint is used as bit flags. Zero means any location is allowed; otherwise
        /// the requested flag must be set. For example, a field allowing only SingleSprite fails
        /// for a MultipleSprites assignment.
        /// </summary>
        private static void ResolveLocationConstrinats(BGFieldUnitySprite field, BGFieldUnitySprite.LocationConstraintEnum viaLocation)
        {
            //no constraints
            if (field.LocationConstraint == 0) return;

            BGEditorUtility.ExitIf((field.LocationConstraint & viaLocation) == 0, "You cannot assign it via " + viaLocation + " - it is not allowed on field level");
        }
    }
}
