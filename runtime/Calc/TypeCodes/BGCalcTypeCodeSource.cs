/*
 * Type code 9 for BGCalcUnitSourceEnum values; as an enum, its values are saved by member name.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeSource : BGCalcTypeCode
    {
        internal BGCalcTypeCodeSource() : base(9, "source", typeof(BGCalcUnitSourceEnum))
        {
        }
    }
}
