/*
 * Stores byte arrays as Base64 text through System.Convert and reads them back the same way. For
 * example, the bytes {1, 2, 3} become "AQID" and then {1, 2, 3} again.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Byte arrays</summary>
    [FieldDescriptor(Name = "arrayByte", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerArrayByte")]
    public class BGFieldArrayByte : BGField<byte[]>
    {
        public BGFieldArrayByte(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldArrayByte(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override string ConvertToString(byte[] value)
        {
            return Convert.ToBase64String(value);
        }

        protected override byte[] ConvertFromString(string value)
        {
            // FromBase64String throws a FormatException on text that is not valid Base64, such as
            // a length that is not a multiple of four.
            return Convert.FromBase64String(value);
        }
    }
}
