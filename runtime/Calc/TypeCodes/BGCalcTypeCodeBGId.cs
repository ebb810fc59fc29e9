/*
 * Type code 6 for BGId values, saved as BGId text by the base class.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeBGId : BGCalcTypeCode
    {
        internal BGCalcTypeCodeBGId() : base(6, "id", typeof(BGId))
        {
        }
    }
}
