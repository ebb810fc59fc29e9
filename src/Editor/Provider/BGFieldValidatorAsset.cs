/*
 * Checks required Unity asset fields by confirming that each entity's stored asset path actually
 * loads. Setting the field property caches the field manager, the field's asset loader and that
 * loader's manager. It also maps the field's value type to an integer code from 0 to 9, or -1 for
 * any unlisted type. Validate reads the entity's path and calls Load, which switches on that code
 * to call a typed loader, so the setter must run before Validate. An empty path, an unlisted type,
 * a null result or an empty sprite array logs a required-field error.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldValidatorAsset : BGFieldValidator
    {
        private BGField currentField;
        /// <summary>
        /// Type code set in the field setter; it stays -1 until then, and for any unlisted value
        /// type, which makes Load return null.
        /// </summary>
        private int type = -1;
        private BGAssetLoaderManagerA managerAsset;
        private BGAssetLoaderA asset;

        private BGFieldManagerA fm;

        protected override BGField @field
        {
            get { return currentField; }
            set

            {
                currentField = value;
                fm = BGFieldManagerA.GetManager(currentField.GetType(), true);
                // Both casts require the field to implement BGAssetLoaderA.WithLoaderI; the loader
                // and the manager for its runtime type are kept for every later Load.
                var ass = ((BGAssetLoaderA.WithLoaderI) currentField).AssetLoader;
                asset = ass;
                managerAsset = BGAssetLoaderManagerA.GetManager(((BGAssetLoaderA.WithLoaderI) currentField).AssetLoader.GetType());

                var type = currentField.ValueType;


                // Matching uses exact type equality, not assignability. A Texture2D field gets 8,
                // not 7, even though Texture is tested first, and a subclass of Texture2D gets -1.
                // Only fields declared exactly as UnityEngine.Object get 3.
                if (type == typeof(UnityEngine.AudioClip))
                {
                    this.type = 0;
                }
                else if (type == typeof(UnityEngine.Font))
                {
                    this.type = 1;
                }
                else if (type == typeof(UnityEngine.Material))
                {
                    this.type = 2;
                }
                else if (type == typeof(UnityEngine.Object))
                {
                    this.type = 3;
                }
                else if (type == typeof(UnityEngine.GameObject))
                {
                    this.type = 4;
                }
                else if (type == typeof(UnityEngine.ScriptableObject))
                {
                    this.type = 5;
                }
                else if (type == typeof(UnityEngine.Sprite))
                {
                    this.type = 6;
                }
                else if (type == typeof(UnityEngine.Texture))
                {
                    this.type = 7;
                }
                else if (type == typeof(UnityEngine.Texture2D))
                {
                    this.type = 8;
                }
                else if (type == typeof(UnityEngine.Sprite[]))
                {
                    this.type = 9;
                }
                else this.type = -1;
            }
        }

        public override void Validate(BGEntity entity, Func<BGValidationLog[]> logsProvider)
        {
            // Optional fields are never checked.
            if (!@field.Required) return;
            var path = ((BGFieldUnityAssetI) @field).GetAssetPath(entity.Index);
            // Loading is tried only for a non-empty path; a null or empty path goes straight to
            // the error log.
            if (!string.IsNullOrEmpty(path) && Load(path) != null) return;
            // logsProvider is called only on failure, so valid entities never request the log
            // array.
            BGValidator.Add(logsProvider(), Errors.Common.RequiredField, @field.FullName, entity.Index, entity.FullName);
        }

        private object Load(string path)
        {
            if (type == -1) return null;

            object result = null;
            switch (type)
            {
                case 0:
                    result = Load<UnityEngine.AudioClip>(path);
                    break;
                case 1:
                    result = Load<UnityEngine.Font>(path);
                    break;
                case 2:
                    result = Load<UnityEngine.Material>(path);
                    break;
                case 3:
                    result = Load<UnityEngine.Object>(path);
                    break;
                case 4:
                    result = Load<UnityEngine.GameObject>(path);

                    break;
                case 5:
                    result = Load<UnityEngine.ScriptableObject>(path);
                    break;
                case 6:
                    result = Load<UnityEngine.Sprite>(path);

                    break;
                case 7:
                    result = Load<UnityEngine.Texture>(path);
                    break;
                case 8:
                    result = Load<UnityEngine.Texture2D>(path);
                    break;
                case 9:
                    // A sprite array counts as loaded only if it has at least one element; an
                    // empty array leaves result null and fails validation.
                    var sprites = LoadArray<UnityEngine.Sprite>(path);
                    if (sprites != null && sprites.Length > 0) result = sprites;

                    break;
            }

            return result;
        }

        private T Load<T>(string path) where T : UnityEngine.Object
        {
            // The cast requires the manager cached in the setter to handle T; a manager of another
            // kind throws InvalidCastException here.
            return ((BGFieldManagerUnityAssetA<T>) fm).Load(managerAsset, asset, path);
        }

        private T[] LoadArray<T>(string path) where T : UnityEngine.Object
        {
            return ((BGFieldManagerUnityAssetArrayA<T>) fm).Load(managerAsset, asset, path);
        }
    }
}
