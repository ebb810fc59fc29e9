/*
 * Abstract nullable float base over BGFieldNullableA<float>; it adds only forwarding constructors.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable float values</summary>
    public abstract class BGFieldFloatNullableContract : BGFieldNullableA<float>
    {
        protected BGFieldFloatNullableContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldFloatNullableContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
