/*
 * Fixes the stored type to byte for enum fields; it adds only constructors that forward to
 * BGFieldEnumA<byte>.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Fields of enum values (underlying type byte)</summary>
    public abstract class BGFieldEnumByteContract : BGFieldEnumA<byte>
    {
        protected BGFieldEnumByteContract(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        protected BGFieldEnumByteContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
