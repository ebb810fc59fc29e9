/*
 * Reads and writes fields, and calls non-public instance methods, by name through reflection. Get
 * and Set share GetFieldInfo, which searches the object's type and then each base class, stopping
 * before object. Passing a Type instead of an instance switches the lookup to static fields of
 * that type.
 */
using System;
using System.Reflection;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Allows to get/set private/protected fields
    /// </summary>
    public static class BGPrivateField
    {
        /// <summary>
        /// Gets private field from object
        /// </summary>
        public static T Get<T>(object obj, string name)
        {
            return (T)GetFieldInfo(obj, name).GetValue(obj);
        }

        /// <summary>
        /// Sets private field to object
        /// </summary>
        public static void Set<T>(object obj, string name, T value)
        {
            GetFieldInfo(obj, name).SetValue(obj, value);
        }

        private static FieldInfo GetFieldInfo(object obj, string name)
        {
            // When a Type is passed, Static is added to the flags, and GetValue and SetValue then
            // receive that Type object as the target, which reflection ignores for static fields.
            var isStaticSearch = obj is Type;
            var type = obj is Type ? (Type) obj : obj.GetType();

            var flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            if (isStaticSearch) flags |= BindingFlags.Static;

            var info = type.GetField(name, flags);
            if (info != null) return info;

            var parent = type.BaseType;
            // The loop walks base types because GetField does not return private fields declared
            // on a base class. If no level has the name, null is returned and Get or Set then
            // throws NullReferenceException.
            while (info == null && ( parent != null && parent != typeof(object)) )
            {
                info = parent.GetField(name, flags);
                parent = parent.BaseType;
            }

            return info;
        }


        /// <summary>
        /// Invokes individual method on object
        /// </summary>
        public static object Invoke(object obj, string methodName, params object[] parameters)
        {
            // This overload searches only the runtime type for non-public instance methods; an
            // overloaded name makes GetMethod throw AmbiguousMatchException, which the overload
            // below avoids by matching on parameter types.
            return obj.GetType()
                .GetMethod(methodName,
                    BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(obj, parameters);
        }

        /// <summary>
        /// Invokes overloaded instance method on object
        /// </summary>
        public static object Invoke(object obj, string methodName, Type[] types, params object[] parameters)
        {
            return obj.GetType()
                .GetMethod(methodName,
                    BindingFlags.NonPublic | BindingFlags.Instance,
                    null, // use default binder
                    types,
                    null)
                .Invoke(obj, parameters);
        }

    }
}
