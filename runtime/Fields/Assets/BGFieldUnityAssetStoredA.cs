namespace BansheeGz.BGDatabase
{
    /// <summary>A field that stores asset paths (TStored) and loads the assets (T) through its asset loader</summary>
    public abstract class BGFieldUnityAssetStoredA<T, TStored> : BGFieldStoredA<T, TStored>, BGAssetLoaderA.WithLoaderI
    {
        private BGAssetLoaderA assetLoader = new BGAssetLoaderResources();

        protected BGFieldUnityAssetStoredA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldUnityAssetStoredA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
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

        public override string ConfigToString()
        {
            return BGFieldAssetSettings.Write(assetLoader, WriteSettings);
        }

        public override void ConfigFromString(string config)
        {
            ReadSettings(BGFieldAssetSettings.Read(config, out assetLoader));
        }

        internal virtual void WriteSettings(BGFieldAssetSettings settings)
        {
        }

        internal virtual void ReadSettings(BGFieldAssetSettings settings)
        {
        }

        /// <summary>An asset's path is known to the editor only: asset values are set by path (SetStoredValue)</summary>
        protected override TStored ToStored(T value)
        {
            BGException.ThrowIf(value != null, "Field [{0}]: assets are set by their path", FullName);
            return default;
        }
    }
}
