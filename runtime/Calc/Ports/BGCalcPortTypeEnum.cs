namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Kind of a port. A link is kept by its single end (InValue, OutControl); the copy code names these ends Value and Control
    /// and the other ends, which it skips, Output and Error
    /// </summary>
    public enum BGCalcPortTypeEnum
    {
        InControl,
        OutControl,
        InValue,
        OutValue,
        Control = OutControl,
        Value = InValue,
        Output = OutValue,
        Error = InControl
    }
}
