/*
 * Fixed English dialog texts: buttons, titles and error messages. Some are format strings and some
 * are pieces that read around a class or type name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Common dialog texts of the editor</summary>
    public static class BGMessages
    {
        public const string Ok = "Ok";
        public const string Cancel = "Cancel";
        public const string Confirm = "Confirm";
        public const string Error = "Error";
        public const string Info = "Info";
        public const string InternalError = "Internal error";
        public const string EditorCantChangeInPlayMode = "The database can not be edited in play mode";
        /// <summary>
        /// Ends with a space before a class name; ErrorReview then finishes the message.
        /// </summary>
        public const string ErrorCantCreateMethodInstance = "Can not create an instance of ";
        public const string ErrorReview = ", please review the class";
        /// <summary>
        /// Format string: {0} takes the manager and {1} the type.
        /// </summary>
        public const string ErrorConstructor = "Can not create the manager {0} for the type {1}: no public constructor without parameters";
        /// <summary>
        /// Both manager messages take the type in {0}.
        /// </summary>
        public const string ErrorManagerClass = "Manager class is not set for the type {0}";
        public const string ErrorManagerClassAttribute = "Manager attribute is not found for the type {0}";
        public const string ErrorManagerType = "Can not find the manager type ";
        public const string ErrorUnknownType = "Unknown type {0}";
        /// <summary>
        /// Ends with a colon and space, so the folder path follows.
        /// </summary>
        public const string FolderDoesNotExist = "Folder does not exist: ";
        public const string For = ".";
        public const string FolderNotInAssets = "The folder must be inside the Assets folder";
        public const string MenuEmptyName = "Empty";
    }
}
