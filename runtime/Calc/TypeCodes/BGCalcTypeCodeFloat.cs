/*
 * Type code 5 for float values, converted by the base class rules.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeFloat : BGCalcTypeCode
    {
        internal BGCalcTypeCodeFloat() : base(5, "float", typeof(float))
        {
        }
    }
}
