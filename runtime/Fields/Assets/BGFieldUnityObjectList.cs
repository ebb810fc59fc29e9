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
    public class BGFieldUnityObjectList : BGFieldUnityAssetStoredA<List<Object>, List<string>>
    {
        private Type assetType;
        private bool allowSubclasses;

        public BGFieldUnityObjectList(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityObjectList(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>The type of the assets, null for any type</summary>
        public Type AssetType
        {
            get { return assetType; }
            set { ChangeSetting(ref assetType, value); }
        }

        public bool AllowSubclasses
        {
            get { return allowSubclasses; }
            set { ChangeSetting(ref allowSubclasses, value); }
        }

        internal override void WriteSettings(BGFieldAssetSettings settings)
        {
            settings.AssetType = BGFieldAssetSettings.TypeName(assetType);
            settings.AllowSubclasses = allowSubclasses;
        }

        internal override void ReadSettings(BGFieldAssetSettings settings)
        {
            assetType = BGFieldAssetSettings.ToType(settings.AssetType);
            allowSubclasses = settings.AllowSubclasses;
        }

        /// <summary>The loaded assets, in the order of the paths (null where an asset is not found)</summary>
        protected override List<Object> FromStored(List<string> value)
        {
            return value?.ConvertAll(path =>
            {
                if (string.IsNullOrEmpty(path)) return null;
                var asset = assetType == typeof(Sprite) ? BGFieldUnitySprite.LoadSprite(AssetLoader, path) : BGFieldUnityObject.LoadAsset(AssetLoader, path);
                return asset == null || BGFieldUnityObject.IsOfType(asset.GetType(), assetType, allowSubclasses) ? asset : null;
            });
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
