/*
 * Works out which instance fields and properties of a class correspond to which fields of a table,
 * then copies values along that mapping in either direction. The constructor matches members by
 * case-insensitive name and compatible type and stores the table field ids. Bind reads a row's
 * cells into a target object. ReverseBind writes an object's members into the row's writable
 * cells. BGMemberAccess.Convert adapts the types both ways.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Which fields and properties of a class take the values of which fields of a table: those with the same name (any case) and a compatible type</summary>
    public class BGDBAutoMapConfig
    {
        private readonly List<KeyValuePair<BGId, FieldInfo>> fields = new List<KeyValuePair<BGId, FieldInfo>>();
        private readonly List<KeyValuePair<BGId, PropertyInfo>> properties = new List<KeyValuePair<BGId, PropertyInfo>>();

        internal BGDBAutoMapConfig(BGMetaEntity meta, Type type, bool includeBaseTypes)
        {
            // DeclaredOnly makes each class level report only its own members, so the loop visits
            // every level of the hierarchy once without repeats.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Climbs to base types only when includeBaseTypes is set; otherwise the loop ends
            // after the given type. It stops at object and at any type from the assembly that
            // defines UnityEngine.Object, so members declared there are never mapped.
            for (; type != null && type != typeof(object) && type.Assembly != typeof(UnityEngine.Object).Assembly; type = includeBaseTypes ? type.BaseType : null)
            {
                foreach (var field in type.GetFields(flags))
                {
                    // Public fields always qualify; a non-public field qualifies only when it
                    // carries [SerializeField].
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                    var metaField = FindField(meta, field.Name, field.FieldType);
                    if (metaField != null) fields.Add(new KeyValuePair<BGId, FieldInfo>(metaField.Id, field));
                }
                foreach (var property in type.GetProperties(flags))
                {
                    // Skips indexers and any property without a public getter and a public setter,
                    // since GetGetMethod and GetSetMethod with no arguments return public
                    // accessors only.
                    if (property.GetIndexParameters().Length != 0 || property.GetGetMethod() == null || property.GetSetMethod() == null) continue;
                    var metaField = FindField(meta, property.Name, property.PropertyType);
                    if (metaField != null) properties.Add(new KeyValuePair<BGId, PropertyInfo>(metaField.Id, property));
                }
            }
        }

        /// <summary>How many members are mapped</summary>
        public int Count
        {
            get { return fields.Count + properties.Count; }
        }

        public void ForEachField(Action<BGId, FieldInfo> action)
        {
            foreach (var pair in fields) action(pair.Key, pair.Value);
        }

        public void ForEachProperty(Action<BGId, PropertyInfo> action)
        {
            foreach (var pair in properties) action(pair.Key, pair.Value);
        }

        /// <summary>Copies the row's values to the mapped members of the target</summary>
        public void Bind(BGEntity entity, object target, bool detailedLog, Action<string> log)
        {
            var meta = entity.Meta;
            // Each mapped member gets the cell's value converted to its own type. Set hands back
            // the raw cell value so it can be logged.
            ForEachField((id, field) => Log(field.Name, Set(meta, id, entity, value => field.SetValue(target, BGMemberAccess.Convert(value, field.FieldType))), detailedLog, log));
            ForEachProperty((id, property) => Log(property.Name, Set(meta, id, entity, value => property.SetValue(target, BGMemberAccess.Convert(value, property.PropertyType), null)), detailedLog, log));
        }

        /// <summary>Copies the values of the mapped members of the source to the row</summary>
        internal void ReverseBind(BGEntity entity, object source)
        {
            var meta = entity.Meta;
            // SetCell skips read-only table fields, so those cells keep their values while the
            // other mapped cells are overwritten.
            ForEachField((id, field) => SetCell(meta.GetField(id), entity, field.GetValue(source)));
            ForEachProperty((id, property) => SetCell(meta.GetField(id), entity, property.GetValue(source, null)));
        }

        private static void SetCell(BGField field, BGEntity entity, object value)
        {
            if (!field.ReadOnly) field.SetValue(entity, BGMemberAccess.Convert(value, field.ValueType));
        }

        private static object Set(BGMetaEntity meta, BGId fieldId, BGEntity entity, Action<object> setter)
        {
            var value = meta.GetField(fieldId).GetValue(entity.Index);
            setter(value);
            return value;
        }

        private static void Log(string member, object value, bool detailedLog, Action<string> log)
        {
            // Logs only when detailedLog is on and a log delegate is given; a null value prints as
            // "null".
            if (detailedLog && log != null) log(member + " = " + (value ?? "null"));
        }

        private static BGField FindField(BGMetaEntity meta, string name, Type memberType)
        {
            return meta.FindField(field => string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase) && IsCompatible(field.ValueType, memberType));
        }

        private static bool IsCompatible(Type valueType, Type memberType)
        {
            // A member is compatible when the field's value type can be assigned to it, or when
            // both types are primitive. For example, an int cell maps to a float member, and
            // Convert adapts the value at bind time.
            if (memberType.IsAssignableFrom(valueType)) return true;
            return valueType.IsPrimitive && memberType.IsPrimitive;
        }
    }
}
