// Stand-in for Unity's API: UnityEditor.AssetPostprocessor; AssetDatabase.ImportAsset calls the subclasses' static OnPostprocessAllAssets.
namespace UnityEditor
{
    public class AssetPostprocessor
    {
    }
}
