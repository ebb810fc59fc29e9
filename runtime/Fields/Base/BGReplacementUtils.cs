using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Field types seen through replacements: a replacement field type counts as the type it replaces</summary>
    public static class BGReplacementUtils
    {
        /// <summary>The field's type, or the type its replacement class replaces</summary>
        public static Type GetFieldType(BGField field)
        {
            var type = field.GetType();
            while (typeof(BGFieldReplacementI).IsAssignableFrom(type)) type = type.BaseType;
            return type;
        }

        public static bool AreFieldTypesEqual(BGField field1, BGField field2)
        {
            return GetFieldType(field1) == GetFieldType(field2);
        }
    }
}
