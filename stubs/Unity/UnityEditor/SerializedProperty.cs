// Stand-in for Unity's API: UnityEditor.SerializedProperty, one field (or array element) of a SerializedObject, read and written by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public class SerializedProperty
    {
        private readonly SerializedProperty parent;
        private readonly FieldInfo field;
        private readonly int index;
        private readonly Type valueType;

        private SerializedProperty(SerializedObject serializedObject, SerializedProperty parent, FieldInfo field, int index, Type valueType, string propertyPath)
        {
            this.serializedObject = serializedObject;
            this.parent = parent;
            this.field = field;
            this.index = index;
            this.valueType = valueType;
            this.propertyPath = propertyPath;
        }

        public SerializedObject serializedObject { get; }

        public string propertyPath { get; }

        /// <summary>
        /// Gives the .NET name, such as Int32; Unity gives its own type names, such as int.
        /// </summary>
        public string type
        {
            get { return valueType.Name; }
        }

        internal Type ValueType
        {
            get { return GetValue()?.GetType() ?? valueType; }
        }

        /// <summary>as in Unity, a property that is not a string logs an error and reads as null</summary>
        public string stringValue
        {
            get { return valueType == typeof(string) ? (string)GetValue() : NotString(); }
            set
            {
                if (valueType == typeof(string))
                {
                    SetValue(value);
                }
                else
                {
                    NotString();
                }
            }
        }

        private static string NotString()
        {
            Debug.LogError("type is not a supported string value");
            return null;
        }

        /// <summary>
        /// A field that is not a bool throws an InvalidCastException here; Unity logs an error and
        /// reads false.
        /// </summary>
        public bool boolValue
        {
            get { return (bool)GetValue(); }
            set { SetValue(value); }
        }

        public long longValue
        {
            get { return Convert.ToInt64(GetValue()); }
            set { SetValue(Convert.ChangeType(value, valueType)); }
        }

        public int enumValueIndex
        {
            get { return Array.IndexOf(Enum.GetValues(valueType), GetValue()); }
            set { SetValue(Enum.GetValues(valueType).GetValue(value)); }
        }

        public Object objectReferenceValue
        {
            get { return GetValue() as Object; }
            set { SetValue(value); }
        }

        public int arraySize
        {
            get { return (GetValue() as IList)?.Count ?? 0; }
            set
            {
                var old = (GetValue() as IList) ?? Array.Empty<object>();
                var elementType = ElementType(valueType);
                var list = valueType.IsArray ? Array.CreateInstance(elementType, value) : (IList)Activator.CreateInstance(valueType);
                for (var i = 0; i < value; i++)
                {
                    var element = i < old.Count ? old[i] : elementType.IsValueType ? Activator.CreateInstance(elementType) : null;
                    if (valueType.IsArray)
                    {
                        list[i] = element;
                    }
                    else
                    {
                        list.Add(element);
                    }
                }
                SetValue(list);
            }
        }

        public SerializedProperty FindPropertyRelative(string relativePropertyPath)
        {
            return Field(serializedObject, this, GetValue()?.GetType() ?? valueType, relativePropertyPath);
        }

        public SerializedProperty GetArrayElementAtIndex(int index)
        {
            return new SerializedProperty(serializedObject, this, null, index, ElementType(valueType), propertyPath + ".Array.data[" + index + "]");
        }

        internal static SerializedProperty Field(SerializedObject serializedObject, SerializedProperty parent, Type owner, string name)
        {
            var found = SerializedFields(owner).FirstOrDefault(field => field.Name == name);
            return found == null ? null : new SerializedProperty(serializedObject, parent, found, -1, found.FieldType, parent == null ? name : parent.propertyPath + "." + name);
        }

        /// <summary>
        /// Unlike Unity, this stub keeps readonly fields and fields of any type, such as
        /// dictionaries or classes without Serializable; it checks only the public, SerializeField
        /// and NonSerialized rules.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type owner)
        {
            var fields = new List<FieldInfo>();
            for (var type = owner; type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                fields.InsertRange(0, type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(field => field.IsPublic ? !field.IsDefined(typeof(NonSerializedAttribute)) : field.IsDefined(typeof(SerializeField), true)));
            }
            return fields;
        }

        private static Type ElementType(Type listType)
        {
            return listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments().FirstOrDefault() ?? typeof(object);
        }

        private object Owner()
        {
            if (parent == null)
            {
                return serializedObject.targetObject;
            }
            var owner = parent.GetValue();
            if (owner == null && parent.field != null && !typeof(Object).IsAssignableFrom(parent.valueType) && parent.valueType.GetConstructor(Type.EmptyTypes) != null)
            {
                owner = Activator.CreateInstance(parent.valueType);
                parent.SetValue(owner);
            }
            return owner;
        }

        internal object GetValue()
        {
            var owner = Owner();
            return owner == null ? null : field != null ? field.GetValue(owner) : ((IList)owner)[index];
        }

        private void SetValue(object value)
        {
            var owner = Owner();
            if (field == null)
            {
                ((IList)owner)[index] = value;
                return;
            }
            field.SetValue(owner, value);
            if (parent != null && owner.GetType().IsValueType)
            {
                parent.SetValue(owner);
            }
        }
    }
}
