using System;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>Loads assets through the Addressables system, which plugs in by setting LoaderDelegate (address, asset type => asset)</summary>
    [AssetLoaderDescriptor(Name = "Addressables", ManagerType = "BansheeGz.BGDatabase.Editor.BGAssetLoaderManagerAddressables")]
    public class BGAssetLoaderAddressables : BGAssetLoaderA
    {
        public static Func<string, Type, Object> LoaderDelegate { get; set; }

        public override T Load<T>(string path)
        {
            return LoaderDelegate?.Invoke(path, typeof(T)) as T;
        }

        public override T[] LoadAll<T>(string path)
        {
            return AsArray(Load<T>(path));
        }
    }
}
