/*
 * Holds an enum field's type by full name and resolves it lazily to a Type, caching a successful
 * result. Lookup tries the name as is, then asks BGEnumTypeNameMapper implementations for a new
 * name. Type throws when nothing resolves, TypeNullable returns null, and setting Type checks the
 * enum against the required underlying type first.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>The enum type of an enum field, kept by its full name</summary>
    internal sealed class BGFieldEnumType
    {
        private readonly Type underlyingType;
        private string name;
        private Type type;

        public BGFieldEnumType(Type underlyingType)
        {
            this.underlyingType = underlyingType;
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // Clearing the cache makes the next TypeNullable read resolve the new name.
                type = null;
            }
        }

        public Type TypeNullable
        {
            get
            {
                // A failed lookup leaves type null, so it is retried on every read.
                if (type == null && !string.IsNullOrEmpty(name)) type = BGUtil.GetType(name) ?? MappedType(name);
                return type;
            }
        }

        /// <summary>The type a renamed enum type has now, as a BGEnumTypeNameMapper knows it</summary>
        private static Type MappedType(string oldName)
        {
            // The first mapper giving a non-empty name ends the search, and its result is returned
            // even if that name resolves to nothing.
            foreach (var mapperType in BGUtil.GetAllImplementations(typeof(BGEnumTypeNameMapper)))
            {
                var newName = BGUtil.Create<BGEnumTypeNameMapper>(mapperType).Map(oldName);
                if (!string.IsNullOrEmpty(newName)) return BGUtil.GetType(newName);
            }
            return null;
        }

        public Type Type
        {
            get
            {
                var result = TypeNullable;
                // The message shows the kept name, which is null if none was ever set.
                BGException.ThrowIf(result == null, "Enum type [{0}] is not found", name);
                return result;
            }
            set
            {
                var error = GetError(value, underlyingType);
                if (error != null) throw new BGException(error);
                // Keeps FullName, the form TypeNullable later passes to BGUtil.GetType.
                name = value.FullName;
                type = value;
            }
        }

        /// <summary>Null if the type can be used with values of the underlying type, an error text otherwise</summary>
        public static string GetError(Type enumType, Type underlyingType)
        {
            // Checked first so the later checks can use enumType safely.
            if (enumType == null) return "Enum type is not set";
            if (!enumType.IsEnum) return BGUtil.Format("Type [{0}] is not an enum", enumType.FullName);
            // Types must match exactly: a byte-backed enum on an int field gives "... has
            // underlying type [Byte], the field needs [Int32]".
            if (Enum.GetUnderlyingType(enumType) != underlyingType)
            {
                return BGUtil.Format("Enum [{0}] has underlying type [{1}], the field needs [{2}]", enumType.FullName, Enum.GetUnderlyingType(enumType).Name,
                    underlyingType.Name);
            }
            return null;
        }
    }
}
