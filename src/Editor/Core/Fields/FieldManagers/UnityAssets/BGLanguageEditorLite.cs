/*
 * Texts and file extensions of the texture, sprite and asset list field managers. The extension
 * lists are comma-separated, with no dots or spaces. The other constants are messages, some of
 * which are pieces joined with names or counts.
 */
namespace BansheeGz.BGDatabase.Editor.Language.Lang
{
    /// <summary>Texts and file extensions of the texture, sprite and asset list field managers</summary>
    public static class BGLanguageEditorLite
    {
        /// <summary>
        /// Splitting on ',' gives entries such as "png" and "jpg". This list has exr and hdr, while
        /// the sprite lists have psb instead.
        /// </summary>
        public const string Common_Textures = "png,jpg,jpeg,tga,psd,bmp,gif,tif,tiff,exr,hdr";
        public const string Common_Sprite = "png,jpg,jpeg,tga,psd,psb,bmp,gif,tif,tiff";
        /// <summary>
        /// Common_SpriteMultiple has the same list as Common_Sprite but is its own constant, so the
        /// two can change apart.
        /// </summary>
        public const string Common_SpriteMultiple = "png,jpg,jpeg,tga,psd,psb,bmp,gif,tif,tiff";
        public const string Common_NoAssetPath = "The asset has no path";
        public const string Common_NoAssetImporter = "The asset has no importer";
        public const string Common_NoSpritesIn = "The texture is not imported as sprites";
        public const string Common_NoPSBValueInfo = "Can not read the PSB import settings";
        public const string Common_UnsupporteType = "Unsupported type: ";
        public const string Common_Asset = "Asset";
        /// <summary>
        /// Common_Type, Common_IsNotOf and Common_Unsupported end with a space. Common_IsNotOf and
        /// Common_IsInvalidSubclassesOf begin without one, so text placed before them needs its own
        /// separator.
        /// </summary>
        public const string Common_Type = "Type ";
        public const string Common_IsNotOf = "is not ";
        public const string Common_AllowSubclassesNotAllowed = "(subclasses are not allowed)";
        public const string Common_IsInvalidSubclassesOf = "is not a subclass of ";
        public const string Common_AssetFromLoaderNotLoaded = "The asset can not be loaded by ";
        public const string Common_SkippedItem = "and is skipped";
        public const string Common_Unsupported = "Unsupported manager: ";
        public const string Common_DragAndDropForSprite = "Sprites can not be dragged here: use the sprite chooser";
        /// <summary>
        /// Pieces of the skipped-items message. They carry no leading or trailing spaces, so the
        /// text that joins them must add its own.
        /// </summary>
        public const string Common_Items = "item(s)";
        public const string Common_HasBeenSkipped = "have been skipped: the";
        public const string Common_ForbiddanceReasons = "loader can not load them or they are not of type";
        public const string Allowed_Sprite_Locations = "Allowed locations";
        public const string Unsupported_Sprite_Location = "Unsupported sprite location";
        /// <summary>
        /// Ends with a space so a name can follow it.
        /// </summary>
        public const string Never_Used_Call = "This method is not used by ";
    }
}
