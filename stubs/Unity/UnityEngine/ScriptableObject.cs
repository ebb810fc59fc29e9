// Stand-in for Unity's API: UnityEngine.ScriptableObject; CreateInstance builds the object and calls its OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            // Only OnEnable is sent here; Unity also sends Awake to a new ScriptableObject before
            // OnEnable.
            SendMessage(instance, "OnEnable");
            return instance;
        }

        internal override void OnDestroyed()
        {
            SendMessage(this, "OnDisable");
            SendMessage(this, "OnDestroy");
        }
    }
}
