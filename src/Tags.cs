/*
 * Fixed messages for popups and tabs; Ok and Error take their texts from BGMessages, so they
 * cannot differ from it.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of popups, tabs and table selections</summary>
    public static class Tags
    {
        public const string Ok = BGMessages.Ok;
        public const string Error = BGMessages.Error;
        public const string Top = "Already at the top";
        public const string Bottom = "Already at the bottom";
        public const string BlackChar = "";
        public const string ErrorValuesLengthMustBeTheSame = "Tab names and tab contents must have the same length";
        /// <summary>
        /// A format string: {0} is the requested tab index and {1} is the last valid index.
        /// </summary>
        public const string ErrorTabsTabDoesntExist = "Tab with index {0} does not exist, the last index is {1}";
    }
}
