using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of asset arrays: it stores one asset path and loads all the assets at it (an asset and its sub-assets)</summary>
    public abstract class BGFieldUnityAssetArrayA<T> : BGFieldUnityAssetStoredA<T[], string>, BGFieldUnityAssetI where T : Object
    {
        protected BGFieldUnityAssetArrayA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldUnityAssetArrayA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public string GetAssetPath(int entityIndex)
        {
            return GetStoredValue(entityIndex);
        }

        protected override T[] FromStored(string value)
        {
            return string.IsNullOrEmpty(value) ? null : AssetLoader.LoadAll<T>(value);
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
