using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Loads assets from Resources folders; paths are relative to a Resources folder, without the extension</summary>
    [AssetLoaderDescriptor(Name = "Resources", ManagerType = "BansheeGz.BGDatabase.Editor.BGAssetLoaderManagerResources")]
    public class BGAssetLoaderResources : BGAssetLoaderA
    {
        public override T Load<T>(string path)
        {
            return Resources.Load<T>(path);
        }

        public override T[] LoadAll<T>(string path)
        {
            return Resources.LoadAll<T>(path);
        }
    }
}
