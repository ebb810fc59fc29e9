/*
 * Enum field manager for byte-backed enums, which uses the shared editor logic with T = byte and
 * creates BGFieldEnumByte fields.
 */
using System;
using BansheeGz.BGDatabase;

// ReSharper disable ArrangeMethodOrOperatorBody

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerEnumByte : BGFieldManagerEnumAbstract<byte>
    {
        protected override void NewField(BGMetaEntity meta, string name, Type enumType)
        {
            new BGFieldEnumByte(meta, name, enumType);
        }
    }
}
