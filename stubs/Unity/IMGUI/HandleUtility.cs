// Stand-in for Unity's API: UnityEditor.HandleUtility, helpers for scene-view handles; sets up nothing here.
namespace UnityEditor
{
    public static class HandleUtility
    {
        internal static void ApplyWireMaterial()
        {
        }
    }
}
