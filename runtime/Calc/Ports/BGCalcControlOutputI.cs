namespace BansheeGz.BGDatabase
{
    /// <summary>A control output: the unit it links to runs next</summary>
    public interface BGCalcControlOutputI : BGCalcPortI
    {
        BGCalcPortI ConnectedPort { get; }
    }
}
