using System;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of Unity assets: it stores the asset's path and loads the asset through its asset loader</summary>
    public abstract class BGFieldUnityAssetA<T> : BGFieldStoredA<T, string>, BGAssetLoaderA.WithLoaderI, BGFieldUnityAssetI where T : Object
    {
        private BGAssetLoaderA assetLoader = new BGAssetLoaderResources();

        protected BGFieldUnityAssetA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldUnityAssetA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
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

        /// <summary>The type of the assets; field types for any asset type let it be set</summary>
        public virtual Type AssetType
        {
            get { return typeof(T); }
            set { throw new BGException("Field [{0}] holds assets of type {1}", FullName, typeof(T).FullName); }
        }

        public string GetAssetPath(int entityIndex)
        {
            return GetStoredValue(entityIndex);
        }

        public void SetAssetPath(int entityIndex, string path)
        {
            SetStoredValue(entityIndex, path);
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

        /// <summary>Loads the asset at the stored path</summary>
        protected virtual T Load(string path)
        {
            return assetLoader.Load<T>(path);
        }

        protected override T FromStored(string value)
        {
            return string.IsNullOrEmpty(value) ? null : Load(value);
        }

        /// <summary>An asset's path is known to the editor only: asset values are set by path (SetStoredValue)</summary>
        protected override string ToStored(T value)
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
