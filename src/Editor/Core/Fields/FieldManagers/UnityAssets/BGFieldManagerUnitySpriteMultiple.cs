/*
 * Handles sprite-array fields by drawing each sprite's whole texture into its rect and by deciding
 * which dropped objects can give sprites. CanBeResolved returns null when an object is accepted
 * and otherwise a message explaining why not. It accepts only assets whose texture importer, or
 * PSB importer settings, use the Sprite texture type.
 */
using System;
using BansheeGz.BGDatabase.Editor.Language.Lang;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor{
    /// <summary>Manager for sprite arrays</summary> 
    public class BGFieldManagerUnitySpriteMultiple : BGFieldManagerUnityAssetArrayA<Sprite> {
        /// <see cref="SupportedFileFormats"/>
        public override string SupportedFileFormats => BGLanguageEditorLite.Common_SpriteMultiple;
        

        /// <see cref="BGFieldManagerUnityAssetArrayA{T}.ShowValue(UnityEngine.Rect,UnityEngine.Object)"/>
        protected override void ShowValue(Rect rect, Sprite value) {
            // Empty array slots draw nothing.
            if (value == null) return;
            // The full texture of the sprite is drawn, not only the sprite's own rect within it.
            GUI.DrawTexture(rect, value.texture);
        }

        /// <see cref="BGFieldManagerUnityAssetArrayA{T}.CanBeResolved"/>
        protected override string CanBeResolved(Object o) {
            string path = AssetDatabase.GetAssetPath(o);
            // Objects without an asset path cannot be resolved to stored sprites.
            if (path == null) return BGLanguageEditorLite.Common_NoAssetPath;
            AssetImporter importer = AssetImporter.GetAtPath(path);
            if (importer == null)return BGLanguageEditorLite.Common_NoAssetImporter;
            // Plain textures qualify only when imported as sprites; any other texture type gets
            // the no-sprites message.
            if (importer is TextureImporter textureImporter) {
                return textureImporter.textureType != TextureImporterType.Sprite ? BGLanguageEditorLite.Common_NoSpritesIn : null;
            }
            
            // PSB files are checked through their own importer settings; missing settings give a
            // separate message.
            if (BGSpriteEditors.IsPsb(importer)) {
                TextureImporterSettings settings = BGSpriteEditors.GetPsbSettings(importer);
                if (settings == null) return BGLanguageEditorLite.Common_NoPSBValueInfo;
                return settings.textureType != TextureImporterType.Sprite ? BGLanguageEditorLite.Common_NoSpritesIn : null;
            }

            // Any other importer kind is rejected with the object's full type name.
            return $"{BGLanguageEditorLite.Common_UnsupporteType}{o.GetType().FullName}";
        }
    }
}
