/*
 * Fixes the stored type to short for enum fields; it adds only constructors that forward to
 * BGFieldEnumA<short>.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Fields of enum values (underlying type short)</summary>
    public abstract class BGFieldEnumShortContract : BGFieldEnumA<short>
    {
        protected BGFieldEnumShortContract(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        protected BGFieldEnumShortContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
