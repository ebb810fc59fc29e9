/*
 * Concrete int-backed enum field registered as "enum"; the base constructor throws if the given
 * enum's underlying type is not int.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Enum values (underlying type int)</summary>
    [FieldDescriptor(Name = "enum", Folder = "Enum", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerEnum")]
    public class BGFieldEnum : BGFieldEnumContract
    {
        public BGFieldEnum(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        public BGFieldEnum(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
