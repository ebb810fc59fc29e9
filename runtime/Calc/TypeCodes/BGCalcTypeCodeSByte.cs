/*
 * Type code 19 for sbyte values, converted by the base class rules.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeSByte : BGCalcTypeCode
    {
        internal BGCalcTypeCodeSByte() : base(19, "sbyte", typeof(sbyte))
        {
        }
    }
}
