/*
 * Editor texts for the preloader inspector, held as two constants and a set of string arrays
 * grouped by area: help, option toggles, section headings, column headers and undo names. Each
 * array keeps its entries in a fixed order, and several arrays line up with one another, so
 * inserting or reordering an entry shifts what every later position holds.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the database preloader inspector</summary>
    public static class S
    {
        public const string BGDatabasePreloaderGORunWarning = "Entering play mode...";
        public const string BGDatabasePreloaderGOEditorTab = "Preloading settings";

        /// <summary>
        /// The first six entries are help sentences; the last four are a status line, a title and
        /// the hide and show help captions.
        /// </summary>
        public static readonly string[] BGDatabasePreloaderGOHelp =
        {
            "The preloader loads the database before the first scene object needs it.",
            "It can also build the keys and the indexes of chosen tables in advance,",
            "so the first lookups do not pay the building cost.",
            "Reverse relations can be built in advance as well.",
            "Tables that are not listed are prepared on first use.",
            "Loading time can be printed to the console.",
            "The database is not loaded",
            "Database preloader",
            "Hide help",
            "Show help"
        };

        /// <summary>
        /// Two captions, each followed by its explanation lines: one line for skipping the key
        /// building, four lines for printing the loading time.
        /// </summary>
        public static readonly string[] BGDatabasePreloaderGOEditorToggle =
        {
            "Do not initialize keys",
            "Skip building the keys and the indexes on loading",
            "Print loading time",
            "Print to the console:",
            "- the time spent loading the database",
            "- the time spent building the keys and the indexes",
            "- the time spent building the reverse relations"
        };

        /// <summary>
        /// Four section headings, in the same order as the single-entry header arrays below: Table,
        /// Key, Index, Relation.
        /// </summary>
        public static readonly string[] BGDatabasePreloaderGOMessage = {"Tables", "Keys", "Indexes", "Reverse relations"};
        public static readonly string[] BGDatabasePreloaderGOTableMeta = {"Table"};
        public static readonly string[] BGDatabasePreloaderGOTableKeys = {"Key"};
        public static readonly string[] BGDatabasePreloaderGOTableIndexes = {"Index"};
        public static readonly string[] BGDatabasePreloaderGOTableReverseRelations = {"Relation"};
        /// <summary>
        /// One undo name for each toggle, in the same order as the captions in
        /// BGDatabasePreloaderGOEditorToggle.
        /// </summary>
        public static readonly string[] BGDatabasePreloaderGOUndo = {"Do not initialize keys change", "Print loading time change"};
    }
}
