// Stand-in for Unity's API (host surface): finds the [CustomPropertyDrawer] for a field's type, as Unity does for PropertyField.
using System;
using System.Linq;
using System.Reflection;
using UnityEditor;

namespace UnityStandIn
{
    /// <summary>
    /// Checks the field type, then its base types, where a drawer needs useForChildren; else null.
    /// </summary>
    public static class Drawers
    {
        public static PropertyDrawer For(Type fieldType)
        {
            var drawers = Windows.LoadedTypes().Where(type => typeof(PropertyDrawer).IsAssignableFrom(type) && !type.IsAbstract).ToList();
            for (var drawn = fieldType; drawn != null; drawn = drawn.BaseType)
            {
                var found = drawers.FirstOrDefault(type => type.GetCustomAttributes<CustomPropertyDrawer>(false)
                    .Any(attribute => attribute.type == drawn && (drawn == fieldType || attribute.useForChildren)));
                if (found != null)
                {
                    return (PropertyDrawer)Activator.CreateInstance(found, true);
                }
            }
            return null;
        }
    }
}
