/*
 * Manages fields that store a Texture2D asset; loading and selection come from the generic asset
 * manager, and this class supplies only the format text and the preview drawing.
 */
using BansheeGz.BGDatabase.Editor.Language.Lang;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor {
    /// <summary>Manager for 2D textures</summary> 
    public class BGFieldManagerUnityTexture2d : BGFieldManagerUnityAssetA<Texture2D> {
        /// <see cref="BGFieldManagerUnityAssetA{T}.SupportedFileFormats"/>
        public override string SupportedFileFormats => BGLanguageEditorLite.Common_Textures;
        

        /// <see cref="BGFieldManagerUnityAssetA{T}.ShowValue"/>
        protected override void ShowValue(Rect rect, Texture2D value) {
            // The 2D texture is drawn stretched to fill the given rect.
            GUI.DrawTexture(rect, value);
        }
    }
}
