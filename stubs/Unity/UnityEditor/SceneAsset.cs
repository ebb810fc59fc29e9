// Stand-in for Unity's API: UnityEditor.SceneAsset, a scene file (.unity) as an asset.
using UnityEngine;

namespace UnityEditor
{
    public class SceneAsset : Object
    {
    }
}
