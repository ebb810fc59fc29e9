// Stand-in for Unity's API: UnityEngine.GameObject, a named object that keeps its components (a Transform first; no child objects);
// in play mode its components get Awake, OnEnable and Start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
            if (Application.isPlaying)
            {
                Wake(new[] { component });
                Send(component, "Start");
            }
            return component;
        }

        /// <summary>as Unity does when play mode starts: Awake and OnEnable on the scene's components, then (after the callback) Start</summary>
        internal static void Play(Action entered)
        {
            var all = scene.Where(gameObject => gameObject != null).SelectMany(gameObject => gameObject.components).ToList();
            Wake(all);
            entered();
            foreach (var component in all)
            {
                Send(component, "Start");
            }
        }

        private static void Wake(IEnumerable<Component> all)
        {
            foreach (var component in all)
            {
                Send(component, "Awake");
                Send(component, "OnEnable");
            }
        }

        // a message to a live, enabled component; what it throws is logged, as Unity does
        private static void Send(Component component, string message)
        {
            if (component == null || component is Behaviour behaviour && !behaviour.enabled && message != "Awake")
            {
                return;
            }
            try
            {
                SendMessage(component, message);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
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
