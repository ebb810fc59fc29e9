/*
 * Shared string constants for the editor: separators and bracket pieces for building labels, name
 * prefixes and suffixes, and lowerCamelCase member names. Being const, each value is compiled into
 * the code that reads it, so a change needs that code rebuilt.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Constants of the data binder targets, type menus and editor preferences</summary>
    public static class BGConsts
    {
        public const string EMPTY = "";
        public const string SplitSymbol = "|";
        public const string EXCEPTION_INNER_MESSAGE = "InnerMessage";
        /// <summary>
        /// These four are plain words; the last two end with a slash, so text appended to them
        /// starts a new path segment.
        /// </summary>
        public const string BGNamePrefix = "BGDatabase";
        public const string RuntimeSuffixDot = "Editor";
        public const string RuntimeSuffixDotSlash = "BGDatabase/";
        public const string DefaultNameSpaceRuntime = "Global/";
        public const string PropertyDrawerNameGenericPrefix = "BGViewEntityReference";

        public const string EDITOR_TEXT_DASH = "-";
        /// <summary>
        /// EDITOR_TEXT_DETAILS_LEFT, a detail word and EDITOR_TEXT_DETAILS_RIGHT join into
        /// "(private) ", with a trailing space before the text that follows.
        /// </summary>
        public const string EDITOR_TEXT_DETAILS_LEFT = "(";
        public const string EDITOR_TEXT_DETAILS_RIGHT = ") ";
        public const string EDITOR_TEXT_PROPERTY = "property";
        public const string EDITOR_TEXT_PRIVATE = "private";
        public const string EDITOR_TEXT_RECOMMENDED = "recommended";
        /// <summary>
        /// Starts with a space so it can be appended straight to a menu item name, as in "Text
        /// (recommended)".
        /// </summary>
        public const string EDITOR_TEXT_MENU_RECOMMENDED = " (recommended)";

        /// <summary>
        /// These match UnityEngine member names letter for letter, for example GameObject.name and
        /// Component.transform; reflection looks names up case-sensitively by default, so the
        /// casing matters.
        /// </summary>
        public const string EDITOR_TEXT_FIELD_NAME = "name";
        public const string EDITOR_TEXT_FIELD_TEXT = "text";
        public const string EDITOR_TEXT_FIELD_GAMEOBJECT = "gameObject";
        public const string EDITOR_TEXT_FIELD_TRANSFORM = "transform";
        public const string EDITOR_TEXT_FIELD_ANIMATION = "animation";
        public const string EDITOR_TEXT_FIELD_AUDIO = "audio";
        public const string EDITOR_TEXT_FIELD_CAMERA = "camera";
        public const string EDITOR_TEXT_FIELD_COLLIDER = "collider";
        public const string EDITOR_TEXT_FIELD_COLLIDER2D = "collider2D";
        public const string EDITOR_TEXT_FIELD_LIGHT = "light";
        public const string EDITOR_TEXT_FIELD_NETWORK_VIEW = "networkView";
        public const string EDITOR_TEXT_FIELD_PARTICLE_SYS = "particleSystem";
        public const string EDITOR_TEXT_FIELD_REND = "renderer";
        public const string EDITOR_TEXT_FIELD_RIGID_BODY = "rigidbody";
        public const string EDITOR_TEXT_FIELD_CONSTANT_FORCE = "constantForce";

        /// <summary>
        /// Kept apart from the Unity member names above; each value is a single lowerCamelCase
        /// word.
        /// </summary>
        public const string EDITOR_TEXT_FIELD_ADDED_SUPPORTED = "supported";
        public const string EDITOR_TEXT_FIELD_ADDED_RECENTLY = "recently";
        public const string EDITOR_TEXT_FIELD_ADDED_POPULARITY = "popularity";
        public const string EDITOR_TEXT_FIELD_ASSETS_LIST = "assetsList";
        public const string EDITOR_TEXT_FIELD_ASSET_SIZE = "assetSize";
        public const string EDITOR_TEXT_FIELD_CONTENT_GRADE = "contentGrade";
        public const string EDITOR_TEXT_FIELD_CONTENT_RATING = "contentRating";
        public const string EDITOR_TEXT_FIELD_DATABASES_LIST = "databasesList";
        public const string EDITOR_TEXT_FIELD_DATABASE_SIZE = "databaseSize";
        public const string EDITOR_TEXT_FIELD_DESCRIPTION = "description";
        public const string EDITOR_TEXT_FIELD_INSTALL_COUNT = "installCount";
        public const string EDITOR_TEXT_FIELD_INSTALLED_VERSION = "installedVersion";
        public const string EDITOR_TEXT_FIELD_ISAPPROVED = "isApproved";
        public const string EDITOR_TEXT_FIELD_ISLOCKED = "isLocked";
        public const string EDITOR_TEXT_FIELD_LAST_VERSION = "lastVersion";

        /// <summary>
        /// Each color name pairs with a _REF constant whose text is the same name plus "Ref", for
        /// example bgColor and bgColorRef.
        /// </summary>
        public const string EDITOR_TEXT_FIELD_BGCOLOR = "bgColor";
        public const string EDITOR_TEXT_FIELD_BGCOLOR_REF = "bgColorRef";
        public const string EDITOR_TEXT_FIELD_COLOR = "color";
        public const string EDITOR_TEXT_FIELD_COLOR_REF = "colorRef";
        public const string EDITOR_TEXT_FIELD_PARENTCOLOR = "parentColor";
        public const string EDITOR_TEXT_FIELD_PARENTCOLOR_REF = "parentColorRef";
        public const string EDITOR_TEXT_FIELD_PLACEHOLDERCOLOR = "placeholderColor";
        public const string EDITOR_TEXT_FIELD_PLACEHOLDERCOLOR_REF = "placeholderColorRef";
    }
}
