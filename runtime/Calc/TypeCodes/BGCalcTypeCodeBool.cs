/*
 * Type code 2 for bool; values are saved as invariant "True" or "False".
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeBool : BGCalcTypeCode
    {
        internal BGCalcTypeCodeBool() : base(2, "bool", typeof(bool))
        {
        }
    }
}
