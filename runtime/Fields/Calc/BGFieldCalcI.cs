namespace BansheeGz.BGDatabase
{
    /// <summary>A field whose values are computed by a formula (a calc graph)</summary>
    public interface BGFieldCalcI
    {
        /// <summary>The field's formula, null if it has none</summary>
        BGCalcGraph Graph { get; }
    }
}
