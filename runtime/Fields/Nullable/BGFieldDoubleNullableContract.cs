/*
 * Abstract nullable double base over BGFieldNullableA<double>; it adds only forwarding
 * constructors.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable double values</summary>
    public abstract class BGFieldDoubleNullableContract : BGFieldNullableA<double>
    {
        protected BGFieldDoubleNullableContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldDoubleNullableContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
