/*
 * Finds, reads, writes and converts the values of fields and properties through reflection. Find
 * resolves a member by name. TypeOf, GetValue and SetValue then accept either a PropertyInfo or a
 * FieldInfo. Convert adapts a value to the member's type before it is written.
 */
using System;
using System.Reflection;

namespace BansheeGz.BGDatabase
{
    /// <summary>Reads and writes the fields and properties that binders target</summary>
    internal static class BGMemberAccess
    {
        public static MemberInfo Find(Type type, string name, bool isProperty, bool includePrivate)
        {
            // DeclaredOnly combined with the walk up BaseType makes each class be searched on its
            // own. That finds private members declared in base classes, which a single lookup with
            // NonPublic would not return.
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | (includePrivate ? BindingFlags.NonPublic : 0);
            for (; type != null; type = type.BaseType)
            {
                // The most derived class is searched first, so a member redeclared in a subclass
                // wins over one with the same name in a base class.
                MemberInfo member = isProperty ? (MemberInfo)type.GetProperty(name, flags) : type.GetField(name, flags);
                if (member != null) return member;
            }
            return null;
        }

        public static Type TypeOf(MemberInfo member)
        {
            // Any MemberInfo that is not a PropertyInfo is cast to FieldInfo, so only fields and
            // properties may be passed.
            return member is PropertyInfo property ? property.PropertyType : ((FieldInfo)member).FieldType;
        }

        public static object GetValue(object owner, MemberInfo member)
        {
            return member is PropertyInfo property ? property.GetValue(owner, null) : ((FieldInfo)member).GetValue(owner);
        }

        public static void SetValue(object owner, MemberInfo member, object value)
        {
            if (member is PropertyInfo property) property.SetValue(owner, value, null);
            else ((FieldInfo)member).SetValue(owner, value);
        }

        /// <summary>Converts a value to the type of a member (numbers to other numbers, anything to text)</summary>
        public static object Convert(object value, Type type)
        {
            // Null, and values already of the target type, are returned unchanged.
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type == typeof(string)) return value.ToString();
            // Numbers are converted by ChangeType, for example int 5 to float gives 5f. Enum
            // targets are excluded here and fall through to the exception.
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum) return System.Convert.ChangeType(value, type);
            throw new BGException("Can not convert value {0} of type {1} to {2}", value, value.GetType().Name, type.Name);
        }
    }
}
