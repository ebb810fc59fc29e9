/*
 * Base for fields of struct values stored as they are. Text conversion goes through
 * BGFieldConvert's generic ToString and FromString for T, while storage and access come from
 * BGField.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A field of plain values (numbers, ids, dates, Unity's value structs)</summary>
    public abstract class BGFieldValueA<T> : BGField<T>, BGStructI where T : struct
    {
        protected BGFieldValueA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldValueA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override string ConvertToString(T value)
        {
            return BGFieldConvert.ToString(value);
        }

        protected override T ConvertFromString(string value)
        {
            return BGFieldConvert.FromString<T>(value);
        }
    }
}
