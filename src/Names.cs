/*
 * English labels and message fragments of the data binding pane and the view reference drawers.
 * Many fragments start or end with spaces so they can be joined with counts, names or ids into
 * whole sentences.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the data binding pane and the view reference drawers</summary>
    public static class Names
    {
        public const string Name = "Name";
        public const string DataBindingGo = "Data binding";
        public const string BindSceneObjects = "Scene objects";
        public const string SOInjection = "ScriptableObject injection";
        public const string AllRefMethods = "Binders";
        public const string AllBindersAlt = "All binders";
        public const string NoBinders = "No binders found";
        public const string Of = " of ";
        public const string Enable = "Enable";
        public const string Disable = "Disable";
        /// <summary>
        /// Ends with a space for a count: joined with Q2, a count of 3 reads "Are you sure you want
        /// to enable 3 binder(s)?".
        /// </summary>
        public const string EnableConfirm = "Are you sure you want to enable ";
        public const string DisableConfirm = "Are you sure you want to disable ";
        public const string Q2 = " binder(s)?";
        public const string BindValuesDr = "Bind";
        public const string BindModelDr = "Reverse bind";
        /// <summary>
        /// Followed by a count and then Q3 or Q4, which differ only in the direction the values are
        /// written.
        /// </summary>
        public const string BindConfirm = "Are you sure you want to bind ";
        public const string Q3 = " binder(s)? Database values will be written to the objects";
        public const string Q4 = " binder(s)? Object values will be written to the database";
        /// <summary>
        /// With To and Items around a type name and a count, it reads "Change the value type to X
        /// for 2 binder(s)?".
        /// </summary>
        public const string ChangeValueTypeToGo = "Change the value type to ";
        public const string To = " for ";
        public const string Items = " binder(s)?";
        public const string DesignedForAgents = "Designed for ScriptableObject agents";
        public const string Q5 = " injectable ";
        public const string Comma = ", ";
        public const string Classes = " class(es)";
        public const string Found = "Found";
        public const string Inject = "Inject";
        public const string Log = "Log";
        public const string CastFail = "The property is not a view reference";
        public const string EmptySelection = "View is not set";
        /// <summary>
        /// Paired with ViewRef around a view id: the id 7 gives "View with id 7 is not found".
        /// </summary>
        public const string NotFound = "View with id ";
        public const string ViewRef = " is not found";
        public const string ViewReferenceAssignment = "View reference assignment";
        public const string EntityAssignment = "Entity assignment";
    }
}
