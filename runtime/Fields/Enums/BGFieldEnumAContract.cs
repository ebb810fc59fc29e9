using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field of enum values whose enum type can be changed to another one with the same underlying type</summary>
    public interface BGFieldEnumAContract : BGFieldEnumI
    {
        new Type EnumType { get; set; }

        /// <summary>The integral type the values are stored as</summary>
        Type UnderlyingType { get; }
    }
}
