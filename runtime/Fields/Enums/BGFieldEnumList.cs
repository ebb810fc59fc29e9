/*
 * Concrete field of int-backed enum lists, registered as "enumList"; the base constructor throws
 * if the enum's underlying type is not int.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of enum values (underlying type int)</summary>
    [FieldDescriptor(Name = "enumList", Folder = "Enum", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerEnumList")]
    public class BGFieldEnumList : BGFieldEnumListA<int>
    {
        public BGFieldEnumList(BGMetaEntity meta, string name, Type enumType) : base(meta, name, enumType)
        {
        }

        public BGFieldEnumList(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
