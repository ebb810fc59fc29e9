/*
 * Base for fields that hold a List<T> per row. It takes in-place change signalling from
 * BGFieldMutableA and converts whole lists to and from text with BGFieldConvert's list helpers.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A field whose values are lists of plain values</summary>
    public abstract class BGFieldListA<T> : BGFieldMutableA<List<T>>, BGListI
    {
        protected BGFieldListA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldListA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override string ConvertToString(List<T> value)
        {
            return BGFieldConvert.ListToString(value);
        }

        protected override List<T> ConvertFromString(string value)
        {
            return BGFieldConvert.ListFromString<T>(value);
        }
    }
}
