/*
 * Type code 3 for strings; the default value is the empty string, not null.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeString : BGCalcTypeCode
    {
        internal BGCalcTypeCodeString() : base(3, "string", typeof(string))
        {
        }
    }
}
