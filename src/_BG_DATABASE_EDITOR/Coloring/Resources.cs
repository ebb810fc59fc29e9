using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Texts of the coloring panes. The name hides UnityEngine.Resources in this namespace,
    /// so the two members the editor calls on it are passed on to UnityEngine.Resources.
    /// </summary>
    public static class Resources
    {
        public const string A = "";
        public const string Entity = "Table ";
        public const string Field = "Field ";
        public const string Colon = " : ";
        public const string MetaEntities = "Tables";
        public const string SelectAnEntity = "Select a table";
        public const string SelectAField = "Select a field";
        public const string ColorViaCode = "Color";
        public const string Expand = "Expand all";
        public const string Collapse = "Collapse all";
        public const string Rebuild = "Rebuild";

        public static UnityEngine.Object[] FindObjectsOfTypeAll(Type type) => UnityEngine.Resources.FindObjectsOfTypeAll(type);

        public static T Load<T>(string path) where T : UnityEngine.Object => UnityEngine.Resources.Load<T>(path);
    }
}
