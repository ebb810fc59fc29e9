/*
 * Type code 20 for ushort values, converted by the base class rules.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeUShort : BGCalcTypeCode
    {
        internal BGCalcTypeCodeUShort() : base(20, "ushort", typeof(ushort))
        {
        }
    }
}
