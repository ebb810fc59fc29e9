namespace BansheeGz.BGDatabase
{
    /// <summary>Loads assets from an asset bundle (its name is the loader's setting)</summary>
    [AssetLoaderDescriptor(Name = "AssetBundle", ManagerType = "BansheeGz.BGDatabase.Editor.BGAssetLoaderManagerAssetBundle")]
    public class BGAssetLoaderAssetBundle : BGAssetLoaderA
    {
        public string AssetBundle { get; set; }

        /// <summary>Finds nothing: the Unity stand-in's bundles hold no assets (it has no AssetBundle.LoadAsset)</summary>
        public override T Load<T>(string path)
        {
            return null;
        }

        public override T[] LoadAll<T>(string path)
        {
            return new T[0];
        }

        public override string ConfigToString()
        {
            return AssetBundle;
        }

        public override void ConfigFromString(string config)
        {
            AssetBundle = config;
        }
    }
}
