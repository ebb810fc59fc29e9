/*
 * Asset field texts exposed as read-only properties of the one shared instance in Get, e.g.
 * Loc.Get.Path. Ok forwards BGMessages.Ok.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the Unity asset field managers</summary>
    public class Loc
    {
        public static readonly Loc Get = new Loc();

        public string Ok => BGMessages.Ok;
        public string Cell => "Asset";
        public string AssetLoader => "Loader";
        public string AssetLoaderEdit => "Asset loader";
        public string Path => "Path";
        public string AbsPath => "Full path";
        public string PathNotResolved => "The path can not be resolved";
        public string Load => "Load";
        public string Type => "Type: ";
        public string Size => "Size: ";
        public string Format => "Format: ";
        public string ObjectIsNull => "The asset can not be loaded";
        public string NoReference => "";
        public string NotLoaded => "Not loaded";
        public string Addressables => "Addressables";
        public string CacheUpdated => "The addressables cache is updated";
        /// <summary>
        /// {0} is the expected type and {1} the actual type, e.g. Sprite and Texture2D.
        /// </summary>
        public string UnexpectedTypeExit => "The asset must be of type {0}, but it is {1}";
        /// <summary>
        /// {0} is the loader and {1} the path.
        /// </summary>
        public string CreateFailedEx => "The loader {0} can not create a path: {1}";
        /// <summary>
        /// Here {0} is the asset type and {1} the loader, the reverse of CreateFailedEx.
        /// </summary>
        public string UnableToLoadButPathSaved => "The path is saved, but an asset of type {0} can not be loaded by the {1} loader";
    }
}
