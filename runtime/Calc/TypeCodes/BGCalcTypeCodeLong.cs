/*
 * Type code 28 for long values, converted by the base class rules.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeLong : BGCalcTypeCode
    {
        internal BGCalcTypeCodeLong() : base(28, "long", typeof(long))
        {
        }
    }
}
