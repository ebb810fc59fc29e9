using System;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Assets of any type (AssetType, if set, restricts it, to subclasses as well with AllowSubclasses).
    /// The stored path is an asset's path or, for a sub-asset, an AssetLocation's FullPath.
    /// </summary>
    [FieldDescriptor(Name = "unityObject", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityObject")]
    public class BGFieldUnityObject : BGFieldUnityAssetA<Object>
    {
        private const string SubObjectKind = "sub";

        /// <summary>Where an asset is: an asset file, or a named sub-object of one</summary>
        public enum AssetLocationEnum
        {
            AssetFile,
            SubObject,
            Folder = SubObject
        }

        /// <summary>An asset location and its text form (FullPath)</summary>
        public class AssetLocation
        {
            public AssetLocation(string fullPath)
            {
                Location = BGAssetPath.Read(fullPath, out var assetPath, out var subAssetPath) == SubObjectKind ? AssetLocationEnum.SubObject : AssetLocationEnum.AssetFile;
                AssetPath = Location == AssetLocationEnum.SubObject ? assetPath : fullPath;
                SubAssetPath = Location == AssetLocationEnum.SubObject ? subAssetPath : null;
            }

            public AssetLocation(AssetLocationEnum location, string assetPath, string subAssetPath)
            {
                Location = location;
                AssetPath = assetPath;
                SubAssetPath = subAssetPath;
            }

            public AssetLocationEnum Location { get; }

            public string AssetPath { get; }

            public string SubAssetPath { get; }

            public string FullPath
            {
                get { return BGAssetPath.Write(Location == AssetLocationEnum.SubObject ? SubObjectKind : null, AssetPath, SubAssetPath); }
            }
        }

        private Type assetType;
        private bool allowSubclasses;

        public BGFieldUnityObject(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityObject(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>The type of the assets, null for any type</summary>
        public override Type AssetType
        {
            get { return assetType; }
            set { ChangeSetting(ref assetType, value); }
        }

        public bool AllowSubclasses
        {
            get { return allowSubclasses; }
            set { ChangeSetting(ref allowSubclasses, value); }
        }

        /// <summary>Whether the object can be a value of this field (its type fits AssetType)</summary>
        public bool CanBeAssigned(Object value)
        {
            return value == null || IsOfType(value.GetType(), assetType, allowSubclasses);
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

        protected override Object Load(string path)
        {
            var asset = LoadAsset(AssetLoader, path);
            return CanBeAssigned(asset) ? asset : null;
        }

        /// <summary>Loads the asset (or sub-asset) at the stored path</summary>
        internal static Object LoadAsset(BGAssetLoaderA loader, string path)
        {
            var location = new AssetLocation(path);
            if (location.Location == AssetLocationEnum.AssetFile) return loader.Load<Object>(location.AssetPath);
            return Array.Find(loader.LoadAll<Object>(location.AssetPath), subAsset => subAsset != null && subAsset.name == location.SubAssetPath);
        }

        /// <summary>Whether an asset of the type can be a value when assets must be of assetType (null: any type)</summary>
        internal static bool IsOfType(Type type, Type assetType, bool allowSubclasses)
        {
            return assetType == null || type == assetType || allowSubclasses && type.IsSubclassOf(assetType);
        }
    }
}
