/*
 * Manages fields that store a general Texture asset, reusing the generic asset field behaviour and
 * only supplying the supported format text and how a value is drawn.
 */
using BansheeGz.BGDatabase.Editor.Language.Lang;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor {
    /// <summary>Texture manager</summary>
    public class BGFieldManagerUnityTexture : BGFieldManagerUnityAssetA<Texture> {
        /// <see cref="BGFieldManagerUnityAssetA{T}.SupportedFileFormats"/>
        public override string SupportedFileFormats =>BGLanguageEditorLite.Common_Textures;
        

        /// <see cref="BGFieldManagerUnityAssetA{T}.ShowValue"/>
        protected override void ShowValue(Rect rect, Texture value) {
            // The texture is stretched over the whole cell rect.
            GUI.DrawTexture(rect, value);
        }
    }
}
