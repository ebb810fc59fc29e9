// Stand-in for Unity's API: UnityEngine.GameObject, a named object that keeps its components (a Transform first; no child objects).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // the scene holds its objects until they are destroyed, as Unity's does
        private static readonly List<GameObject> scene = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            scene.RemoveAll(gameObject => gameObject == null);
            scene.Add(this);
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return GetComponents(type).FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(type.IsInstanceOfType).ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponents<T>();
        }

        internal void RemoveComponent(Component component)
        {
            components.Remove(component);
        }

        internal override void OnDestroyed()
        {
            foreach (var component in components.ToArray())
            {
                DestroyImmediate(component);
            }
        }
    }
}
