namespace BansheeGz.BGDatabase.Editor
{
    using UnityEngine;

    /// <summary>
    /// Manages editing Materials 
    /// </summary>
    public class BGFieldManagerUnityMaterial : BGFieldManagerUnityAssetA<Material>
    {
        /// <summary>
        /// Supported file formats
        /// </summary>
        public override string SupportedFileFormats => bgs.BGFieldManagerUnityMaterial_SupportedFileFormats;
    }
}
