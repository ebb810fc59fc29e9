/*
 * Abstract nullable bool base over BGFieldNullableA<bool>; it adds only forwarding constructors.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable bool values</summary>
    public abstract class BGFieldBoolNullableContract : BGFieldNullableA<bool>
    {
        protected BGFieldBoolNullableContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldBoolNullableContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
