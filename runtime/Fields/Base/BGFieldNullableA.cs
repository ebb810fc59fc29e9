/*
 * Base for fields of nullable structs. A missing value is written as null text and read back as no
 * value, so the empty state survives a round trip. Present values convert through BGFieldConvert
 * for the underlying T.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A field of plain values that can be null</summary>
    public abstract class BGFieldNullableA<T> : BGField<T?>, BGStructNullableI where T : struct
    {
        protected BGFieldNullableA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldNullableA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override string ConvertToString(T? value)
        {
            return value.HasValue ? BGFieldConvert.ToString(value.Value) : null;
        }

        protected override T? ConvertFromString(string value)
        {
            return value == null ? (T?)null : BGFieldConvert.FromString<T>(value);
        }
    }
}
