/*
 * Type code 14 for fields, saved as table id and field id joined by '/'; when the table cannot be
 * found, the value loads as null.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeField : BGCalcTypeCode
    {
        internal BGCalcTypeCodeField() : base(14, "field", typeof(BGField))
        {
        }

        protected internal override string ValueToString(object value)
        {
            return value is BGField field ? field.Meta.Id + "/" + field.Id : null;
        }

        protected internal override object ValueFromString(string value)
        {
            if (value == null) return null;
            var ids = value.Split('/');
            return BGRepo.I.GetMeta(BGId.Parse(ids[0]))?.GetField(BGId.Parse(ids[1]), false);
        }
    }
}
