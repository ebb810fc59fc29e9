/*
 * Fixed English texts and text pieces for the object list, prefab and ScriptableObject field
 * managers; several are punctuation or fragments that read as sentences only once joined with
 * names or counts.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Texts of the object list, prefab and ScriptableObject field managers</summary>
    public static class what
    {
        public const string Null = "null";
        public const string comma = ", ";
        public const string Dot = ".";
        public const string ExclamationPoint = "!";
        public const string SupportedSceneObjectFormat = "prefab";
        public const string TODOCapty = "] ";
        public const string TODOEllipsis = " ... and ";
        public const string TODOLsTenMoreItems = " more";
        public const string TODOEditstart = "Objects";
        public const string TODOType = "Type";
        public const string TODOTODOTLsFailBeAssigned = "Full name of the type the objects must have, objects of other types can not be assigned";
        public const string TODOScriptableObjectType = "ScriptableObject type";
        public const string TODOMeTheCompleteAssetsTClass = "Full name of the ScriptableObject class of the assets";
        public const string TODOTLenterAScriptableObjectTClass = "Enter the full name of a ScriptableObject class";
        public const string TODOlowerself = "Allow subclasses";
        public const string TODOAllow = "Allow assigning objects of the subclasses of the type";
        public const string TODOAllowSubclasses = "Allow subclasses";
        public const string TODOAssign = "Assign";
        public const string TODOChoose = "Choose";
        public const string TODOChanges = "Changes are applied";
        public const string TODOTLuseexError = "The object must be of type ";
        public const string TODOReallytempTsNotParent = " or its subclass";
        public const string TODOReallytempOnlyType = "";
        /// <summary>
        /// These two end with ": " so a type name can follow directly.
        /// </summary>
        public const string TODOTLcouldnTbeLoadedTheTypeIs = "Type can not be loaded: ";
        public const string TODOTLtypeMustBeDescendantFrom = "Type must be a subclass of ScriptableObject: ";
    }
}
