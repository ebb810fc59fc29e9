/*
 * Handles fields that hold Unity asset references, either a subclass of the generic asset base or
 * the object-list field. Paste requires the exact same field class, a non-system target and the
 * same asset-loader class. For object fields it also requires a compatible asset type, then writes
 * the bytes as the default processor does.
 */
using System;
using JetBrains.Annotations;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCopyPasteProcessorUnityAsset : BGCopyPasteProcessorDefault
    {
        public override bool IsSupported(BGField field)
        {
            return IsSubclassOfGeneric(typeof(BGFieldUnityAssetA<>), field.GetType()) ||
                   field is BGFieldUnityObjectList;
        }

        public override void Paste(BGField toField, BGEntity entity)
        {
            if (fromField.GetType() != toField.GetType()) ThrowIncompatible(toField);

            ThrowIfSystem(toField);

            //check type
            BGAssetLoaderA.WithLoaderI sourceField = (BGAssetLoaderA.WithLoaderI)fromField;
            BGAssetLoaderA.WithLoaderI field = (BGAssetLoaderA.WithLoaderI)toField;

            // Loaders are compared only by their runtime class.
            if (sourceField.AssetLoader.GetType() != field.AssetLoader.GetType()) ThrowIncompatible(toField);

            if (fromField is BGFieldUnityObject source)
            {
                BGFieldUnityObject target = (BGFieldUnityObject)toField;
                CheckAssetType(source.AssetType, target.AssetType, target.AllowSubclasses, toField);
            }
            else if (fromField is BGFieldUnityObjectList sourceList)
            {
                BGFieldUnityObjectList target = (BGFieldUnityObjectList)toField;
                CheckAssetType(sourceList.AssetType, target.AssetType, target.AllowSubclasses, toField);
            }

            PasteInternal(toField, entity);
        }

        /// <summary>
        /// The rules apply in order. A target with no type accepts anything. A typed target refuses
        /// an untyped source. Equal types pass. A subclass passes only when the target allows
        /// subclasses, so Texture2D into a Texture target passes only with AllowSubclasses set.
        /// </summary>
        private static void CheckAssetType(Type sourceType, Type targetType, bool allowSubclasses, BGField target)
        {
            //target does not care about type?
            if (targetType == null) return;

            //it does care, but source has no type?
            if (sourceType == null) ThrowIncompatible(target);

            //same types?
            if (sourceType == targetType) return;

            //check subclassing
            if (allowSubclasses && sourceType.IsSubclassOf(targetType)) return;

            ThrowIncompatible(target);
        }
    }
}
