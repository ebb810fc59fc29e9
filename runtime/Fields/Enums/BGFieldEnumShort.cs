/*
 * Concrete short-backed enum field registered as "enumShort"; the base constructor throws if the
 * given enum's underlying type is not short.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Enum values (underlying type short)</summary>
    [FieldDescriptor(Name = "enumShort", Folder = "Enum", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerEnumShort")]
    public class BGFieldEnumShort : BGFieldEnumShortContract
    {
        public BGFieldEnumShort(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        public BGFieldEnumShort(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
