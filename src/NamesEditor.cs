namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the view reference drawers</summary>
    public static class NamesEditor
    {
        /// <summary>
        /// Constants are copied into callers, so a changed text needs those callers rebuilt.
        /// </summary>
        public const string Entity = "Entity";
        public const string NoneSelected = "None selected";
        public const string SelectView = "Select view";
    }
}
