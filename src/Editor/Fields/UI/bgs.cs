/*
 * Constants for the audio, font and material field managers, which list their file extensions
 * comma-separated without dots. Also holds the labels and message of the asset array settings.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts and file extensions of the Unity asset array, audio, font and material field managers</summary>
    public static class bgs
    {
        public const string BGFieldManagerUnityAudioClip_SupportedFileFormats = "wav,mp3,ogg,aif,aiff,flac";
        public const string BGFieldManagerUnityFont_SupportedFileFormats = "ttf,otf,fnt";
        public const string BGFieldManagerUnityMaterial_SupportedFileFormats = "mat";
        public const string BGFieldManagerUnityAssetArrayA_Settings = "Field settings";
        public const string BGFieldManagerUnityAssetArrayA_Loader = "Loader";
        /// <summary>
        /// {0} takes the asset type and {1} the loader name, through string.Format.
        /// </summary>
        public const string BGFieldManagerUnityAssetArrayA_CanNotLoad = "The paths are saved, but assets of type {0} can not be loaded by the {1} loader";
        public const string BGFieldManagerUnityAssetA_To_Str_DefaultReal = "";
        public const string PopupEditor = "Assets";
    }
}
