/*
 * Concrete byte-backed enum field registered as "enumByte"; the base constructor throws if the
 * given enum's underlying type is not byte.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Enum values (underlying type byte)</summary>
    [FieldDescriptor(Name = "enumByte", Folder = "Enum", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerEnumByte")]
    public class BGFieldEnumByte : BGFieldEnumByteContract
    {
        public BGFieldEnumByte(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        public BGFieldEnumByte(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
