using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Dates and times</summary>
    [FieldDescriptor(Name = "dateTime", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerDateTime")]
    public class BGFieldDateTime : BGFieldDateTimeContract
    {
        public BGFieldDateTime(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldDateTime(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>The text form of a date, as the field stores it</summary>
        public static string ValueToString(DateTime value)
        {
            return BGFieldConvert.ToString(value);
        }
    }
}
