/*
 * Type code 4 for int values, converted by the base class rules.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeInt : BGCalcTypeCode
    {
        internal BGCalcTypeCodeInt() : base(4, "int", typeof(int))
        {
        }
    }
}
