/*
 * Fixed English texts of the command line pane: labels, help tooltips, the result line and the
 * load comment.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the command line pane</summary>
    public static class BGCLMessages
    {
        public static string cmdLine() => "Command line";
        public static string enterOrLoad() => "Enter the commands or load them from a file";
        /// <summary>
        /// The method names and texts differ: command gives "Result: " and commandResult gives
        /// "Error: ".
        /// </summary>
        public static string command() => "Result: ";
        /// <summary>
        /// Carries a Unity rich-text color tag, which only colors the word where the drawing style
        /// has rich text enabled.
        /// </summary>
        public static string success() => "<color=green>success";
        public static string error() => "<color=red>error";
        public static string commandResult() => "Error: ";
        public static string runButton() => "Run";
        public static string runHelp() => "Run the commands";
        public static string loadHelp() => "Load the commands from a file and run them";
        public static string loadComment() => "# loaded from ";
        public static string linkButton() => "Help";
        public static string linkHelp() => "Open the command line documentation";
        public static string docsUrl() => "https://www.bansheegz.com/BGDatabase/";
    }
}
