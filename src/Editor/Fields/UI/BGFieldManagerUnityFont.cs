namespace BansheeGz.BGDatabase.Editor
{
    using UnityEditor;
    using UnityEngine;
    using Object = UnityEngine.Object;

    /// <summary>
    /// Manages editing UnityFont
    /// </summary>
    public class BGFieldManagerUnityFont : BGFieldManagerUnityAssetA<Font>
    {
        /// <summary>
        /// Supported file formats
        /// </summary>
        public override string SupportedFileFormats { get { return bgs.BGFieldManagerUnityFont_SupportedFileFormats; } }

        /// <summary>
        /// Display value preview
        /// </summary>
        protected override void ShowValue(Rect rect, Font value)
        {
            // Fonts draw the small type thumbnail instead of a generated asset preview.
            GUI.DrawTexture(rect, AssetPreview.GetMiniThumbnail(value));
        }
    }
}
