namespace BansheeGz.BGDatabase
{
    /// <summary>A value input: takes its value from the linked output, or its default value if it is not linked</summary>
    public interface BGCalcValueInputI : BGCalcPortI
    {
        BGCalcPortI ConnectedPort { get; }

        bool SupportDefaultValue { get; }

        /// <summary>A default value was set</summary>
        bool HasDefaultValue { get; }

        object DefaultValue { get; set; }
    }
}
