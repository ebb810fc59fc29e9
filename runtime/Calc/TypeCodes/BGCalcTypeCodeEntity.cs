/*
 * Type code 15 for database rows, saved as the row's id and found again through BGRepo.I; the
 * protected constructor lets subclasses reuse this text form under another code and name.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeEntity : BGCalcTypeCode
    {
        internal BGCalcTypeCodeEntity() : this(15, "entity")
        {
        }

        protected BGCalcTypeCodeEntity(int typeCode, string name) : base(typeCode, name, typeof(BGEntity))
        {
        }

        protected internal override string ValueToString(object value)
        {
            return ((BGEntity)value)?.Id.ToString();
        }

        protected internal override object ValueFromString(string value)
        {
            return value == null ? null : BGRepo.I.GetEntity(BGId.Parse(value));
        }
    }
}
