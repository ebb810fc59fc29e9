namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGFieldManagerUnityAssetA<T>
    {
        /// <summary>Preference key of the asset popup position</summary>
        protected string PrefsWindowSize => "BGDatabase.AssetPopup." + typeof(T).Name;
    }
}
