using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of enum values; the enum type is kept by name, so a renamed or removed enum leaves the values in place</summary>
    public interface BGFieldEnumI
    {
        /// <summary>The enum type; throws if no type has the kept name</summary>
        Type EnumType { get; }

        /// <summary>The enum type, null if no type has the kept name</summary>
        Type EnumTypeNullable { get; }

        string EnumTypeName { get; }
    }
}
