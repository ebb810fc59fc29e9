/*
 * Reflection helpers that find members by name whatever their visibility. Field lookups can climb
 * the base-class chain one class at a time, and property lookups always do. Methods are searched
 * as static only and must match a parameter list exactly. A missing member gives null from the
 * getters but a BGException from SetField and Invoke.
 */
using System;
using System.Reflection;

namespace BansheeGz.BGDatabase
{
    /// <summary>Reaches private fields, properties and methods by name (fields and properties are looked up through the base classes too)</summary>
    public static class BGPrivate
    {
        private const BindingFlags AnyVisibility = BindingFlags.Public | BindingFlags.NonPublic;

        public static FieldInfo GetField(Type type, string name, bool isStatic, bool inherited)
        {
            var flags = AnyVisibility | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // With inherited false the step sets current to null, so only the given type is
            // searched.
            for (var current = type; current != null; current = inherited ? current.BaseType : null)
            {
                // DeclaredOnly keeps each step to one class; a base class's private fields are not
                // returned when querying the derived type, which is why the loop walks up the
                // chain.
                var field = current.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null) return field;
            }
            return null;
        }

        public static FieldInfo GetField(object obj, string name)
        {
            return GetField(obj.GetType(), name, false, true);
        }

        public static T GetField<T>(object obj, string name)
        {
            var field = GetField(obj, name);
            // A missing field yields default(T); a field of an incompatible type makes the cast
            // throw.
            return field == null ? default : (T)field.GetValue(obj);
        }

        public static void SetField<T>(object obj, string name, T value)
        {
            var field = GetField(obj, name);
            if (field == null) throw new BGException("Type [{0}] has no field [{1}]", obj.GetType().FullName, name);
            field.SetValue(obj, value);
        }

        public static PropertyInfo GetProperty(object obj, string name)
        {
            for (var current = obj.GetType(); current != null; current = current.BaseType)
            {
                var property = current.GetProperty(name, AnyVisibility | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null) return property;
            }
            return null;
        }

        /// <summary>The static method without parameters</summary>
        public static MethodInfo GetMethod(Type type, string name)
        {
            // Only the overload without parameters matches; the result is null if there is none.
            return type.GetMethod(name, AnyVisibility | BindingFlags.Static, null, Type.EmptyTypes, null);
        }

        /// <summary>Calls the static method with the given parameter types</summary>
        public static object Invoke(Type type, string name, Type[] parameterTypes, object[] parameters)
        {
            var method = type.GetMethod(name, AnyVisibility | BindingFlags.Static, null, parameterTypes, null);
            if (method == null) throw new BGException("Type [{0}] has no static method [{1}]", type.FullName, name);
            return method.Invoke(null, parameters);
        }
    }
}
