/*
 * Manager for enum fields stored as Int16; it creates a BGFieldEnumShort when such a field is
 * added.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerEnumShort : BGFieldManagerEnumAbstract<Int16>
    {
        protected override void NewField(BGMetaEntity meta, string name, Type enumType) => new BGFieldEnumShort(meta, name, enumType);
    }
}
