// Stand-in for Unity's API: UnityEngine.Object, the base of every engine object (a name, an id and Unity's null rules).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static readonly List<WeakReference<Object>> liveObjects = new List<WeakReference<Object>>();
        private static int lastInstanceId;
        private static int pruneAt = 1024;

        private readonly int instanceId;
        private string objectName = "";
        private bool destroyed;

        public Object()
        {
            instanceId = --lastInstanceId;
            lock (liveObjects)
            {
                liveObjects.Add(new WeakReference<Object>(this));
                if (liveObjects.Count >= pruneAt)
                {
                    Prune();
                    pruneAt = liveObjects.Count * 2 + 1024;
                }
            }
        }

        /// <summary>
        /// Reads and writes work on a destroyed object here; Unity throws for it.
        /// </summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            obj.OnDestroyed();
        }

        /// <summary>
        /// The flag is ignored in this stub; Unity refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            DestroyImmediate(obj);
        }

        /// <summary>
        /// Does nothing in this stub; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return FindAll(type).Where(o => o is GameObject || o is Component component && !(component.gameObject is null)).ToArray();
        }

        internal static Object[] FindAll(Type type)
        {
            var result = new List<Object>();
            lock (liveObjects)
            {
                Prune();
                foreach (var reference in liveObjects)
                {
                    if (reference.TryGetTarget(out var target) && type.IsInstanceOfType(target))
                    {
                        result.Add(target);
                    }
                }
            }
            return result.ToArray();
        }

        private static void Prune()
        {
            liveObjects.RemoveAll(reference => !reference.TryGetTarget(out var target) || target.destroyed);
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        internal virtual void OnDestroyed()
        {
        }

        internal static void SendMessage(object target, string methodName)
        {
            for (var type = target.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(target, null);
                    return;
                }
            }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !(exists is null) && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            if (other is Object otherObject)
            {
                return this == otherObject;
            }
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
