using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of asset arrays: it stores one asset path and loads all the assets at it (an asset and its sub-assets)</summary>
    public abstract class BGFieldUnityAssetArrayA<T> : BGFieldStoredA<T[], string>, BGAssetLoaderA.WithLoaderI, BGFieldUnityAssetI where T : Object
    {
        private BGAssetLoaderA assetLoader = new BGAssetLoaderResources();

        protected BGFieldUnityAssetArrayA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldUnityAssetArrayA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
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

        public string GetAssetPath(int entityIndex)
        {
            return GetStoredValue(entityIndex);
        }

        public override string ConfigToString()
        {
            return BGFieldAssetSettings.Write(assetLoader);
        }

        public override void ConfigFromString(string config)
        {
            BGFieldAssetSettings.Read(config, out assetLoader);
        }

        protected override T[] FromStored(string value)
        {
            return string.IsNullOrEmpty(value) ? null : assetLoader.LoadAll<T>(value);
        }

        /// <summary>An asset's path is known to the editor only: values are set by path (SetStoredValue)</summary>
        protected override string ToStored(T[] value)
        {
            BGException.ThrowIf(value != null, "Field [{0}]: assets are set by their path", FullName);
            return null;
        }

        protected override string StoredToString(string value)
        {
            return value;
        }

        protected override string StoredFromString(string value)
        {
            return value;
        }
    }
}
