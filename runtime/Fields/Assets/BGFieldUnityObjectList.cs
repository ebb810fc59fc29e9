using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Lists of assets: it stores a list of asset paths (as BGFieldUnityObject does, or as BGFieldUnitySprite does for sprites)
    /// and loads them through its asset loader. AssetType, if set, restricts the assets' type (to subclasses as well with AllowSubclasses).
    /// </summary>
    [FieldDescriptor(Name = "unityObjectList", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityObjectList")]
    public class BGFieldUnityObjectList : BGFieldStoredA<List<Object>, List<string>>, BGAssetLoaderA.WithLoaderI
    {
        private BGAssetLoaderA assetLoader = new BGAssetLoaderResources();
        private Type assetType;
        private bool allowSubclasses;

        public BGFieldUnityObjectList(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityObjectList(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public BGAssetLoaderA AssetLoader
        {
            get { return assetLoader; }
            set
            {
                assetLoader = value ?? throw new BGException("Field [{0}] needs an asset loader", FullName);
                FireStructureChange();
            }
        }

        /// <summary>The type of the assets, null for any type</summary>
        public Type AssetType
        {
            get { return assetType; }
            set
            {
                if (assetType == value) return;
                assetType = value;
                FireStructureChange();
            }
        }

        public bool AllowSubclasses
        {
            get { return allowSubclasses; }
            set
            {
                if (allowSubclasses == value) return;
                allowSubclasses = value;
                FireStructureChange();
            }
        }

        public override string ConfigToString()
        {
            return BGFieldAssetSettings.Write(assetLoader, settings =>
            {
                settings.AssetType = BGFieldAssetSettings.TypeName(assetType);
                settings.AllowSubclasses = allowSubclasses;
            });
        }

        public override void ConfigFromString(string config)
        {
            var settings = BGFieldAssetSettings.Read(config, out assetLoader);
            assetType = BGFieldAssetSettings.ToType(settings.AssetType);
            allowSubclasses = settings.AllowSubclasses;
        }

        /// <summary>The loaded assets, in the order of the paths (null where an asset is not found)</summary>
        protected override List<Object> FromStored(List<string> value)
        {
            return value?.ConvertAll(path =>
            {
                if (string.IsNullOrEmpty(path)) return null;
                var asset = assetType == typeof(Sprite) ? BGFieldUnitySprite.LoadSprite(assetLoader, path) : BGFieldUnityObject.LoadAsset(assetLoader, path);
                return asset == null || BGFieldUnityObject.IsOfType(asset.GetType(), assetType, allowSubclasses) ? asset : null;
            });
        }

        /// <summary>An asset's path is known to the editor only: values are set by path (SetStoredValue)</summary>
        protected override List<string> ToStored(List<Object> value)
        {
            BGException.ThrowIf(value != null, "Field [{0}]: assets are set by their path", FullName);
            return null;
        }

        protected override string StoredToString(List<string> value)
        {
            return BGFieldConvert.ListToString(value);
        }

        protected override List<string> StoredFromString(string value)
        {
            return BGFieldConvert.ListFromString<string>(value);
        }

        protected override bool StoredEquals(List<string> oldValue, List<string> newValue)
        {
            return BGFieldConvert.ListEquals(oldValue, newValue);
        }
    }
}
