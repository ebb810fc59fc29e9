// Stand-in for Unity's API: UnityEngine.Component, a part attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal override string GetName()
        {
            return gameObject is null ? base.GetName() : gameObject.name;
        }

        internal override void SetName(string value)
        {
            if (gameObject is null)
            {
                base.SetName(value);
            }
            else
            {
                gameObject.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal override void OnDestroyed()
        {
            if (!(gameObject is null))
            {
                gameObject.RemoveComponent(this);
            }
        }
    }
}
