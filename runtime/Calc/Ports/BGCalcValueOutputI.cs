/*
 * A value output port; this interface adds nothing to BGCalcPortI.
 */
namespace BansheeGz.BGDatabase
{
    public interface BGCalcValueOutputI : BGCalcPortI
    {
    }
}
