/*
 * Type code 12 for tables, saved as the table's id and resolved through BGRepo.I on load; a null
 * table is saved and loaded as null.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeMeta : BGCalcTypeCode
    {
        internal BGCalcTypeCodeMeta() : base(12, "table", typeof(BGMetaEntity))
        {
        }

        protected internal override string ValueToString(object value)
        {
            return ((BGMetaEntity)value)?.Id.ToString();
        }

        protected internal override object ValueFromString(string value)
        {
            return value == null ? null : BGRepo.I.GetMeta(BGId.Parse(value));
        }
    }
}
