/*
 * Enum field manager for int-backed enums, which uses the shared editor logic with T = int and
 * creates BGFieldEnum fields.
 */
using System;
using BansheeGz.BGDatabase;

// ReSharper disable ArrangeMethodOrOperatorBody

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerEnum : BGFieldManagerEnumAbstract<int>
    {
        protected override void NewField(BGMetaEntity meta, string name, Type enumType)
        {
            new BGFieldEnum(meta, name, enumType);
        }
    }
}
