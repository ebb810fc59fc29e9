// Stand-in for Unity's API: UnityEditor.PrefabUtility; there are no prefab instances, so nothing has a prefab source.
using UnityEngine;

namespace UnityEditor
{
    public static class PrefabUtility
    {
        public static T GetCorrespondingObjectFromSource<T>(T componentOrGameObject) where T : Object
        {
            return null;
        }
    }
}
