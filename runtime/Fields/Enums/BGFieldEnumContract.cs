/*
 * Fixes the stored type to int for enum fields; it adds only constructors that forward to
 * BGFieldEnumA<int>.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Fields of enum values (underlying type int)</summary>
    public abstract class BGFieldEnumContract : BGFieldEnumA<int>
    {
        protected BGFieldEnumContract(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        protected BGFieldEnumContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
