/*
 * Type code 17 for byte values, converted by the base class rules.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeByte : BGCalcTypeCode
    {
        internal BGCalcTypeCodeByte() : base(17, "byte", typeof(byte))
        {
        }
    }
}
