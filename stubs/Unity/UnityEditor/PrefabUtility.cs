// Stand-in for Unity's API: UnityEditor.PrefabUtility; a scene instance made by InstantiatePrefab knows its prefab asset.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public static class PrefabUtility
    {
        private static readonly Dictionary<Object, Object> sources = new Dictionary<Object, Object>();

        /// <summary>
        /// Makes an empty GameObject of the same name; Unity clones the prefab.
        /// </summary>
        public static Object InstantiatePrefab(Object assetComponentOrGameObject)
        {
            var instance = new GameObject(assetComponentOrGameObject.name);
            sources[instance] = assetComponentOrGameObject;
            return instance;
        }

        public static T GetCorrespondingObjectFromSource<T>(T componentOrGameObject) where T : Object
        {
            return sources.TryGetValue(componentOrGameObject, out var source) ? source as T : null;
        }
    }
}
