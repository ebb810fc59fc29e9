/*
 * Fixed captions and tooltips of the data binding pane: the binder list, ScriptableObject
 * injection, and the log with its empty-state text.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts and tooltips of the data binding pane</summary>
    public static class Tooltips
    {
        public const string YellowAreBindingMethods = "Enabled binders of all binders in the scene";
        public const string AllSo = "Inject values into ScriptableObjects";
        public const string DetailedLog = "Detailed log";
        public const string AgentNotFound = "No injectable ScriptableObject classes are found";
        public const string EmptyLog = "Empty";
    }
}
