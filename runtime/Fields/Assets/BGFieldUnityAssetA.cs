using System;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of Unity assets: it stores the asset's path and loads the asset through its asset loader</summary>
    public abstract class BGFieldUnityAssetA<T> : BGFieldUnityAssetStoredA<T, string>, BGFieldUnityAssetI where T : Object
    {
        protected BGFieldUnityAssetA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldUnityAssetA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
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

        /// <summary>Loads the asset at the stored path</summary>
        protected virtual T Load(string path)
        {
            return AssetLoader.Load<T>(path);
        }

        protected override T FromStored(string value)
        {
            return string.IsNullOrEmpty(value) ? null : Load(value);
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
