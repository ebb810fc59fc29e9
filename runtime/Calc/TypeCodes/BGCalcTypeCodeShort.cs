/*
 * Type code 18 for short values, converted by the base class rules.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeShort : BGCalcTypeCode
    {
        internal BGCalcTypeCodeShort() : base(18, "short", typeof(short))
        {
        }
    }
}
