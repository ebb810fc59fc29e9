/*
 * An abstract layer that fixes the nullable base's value type to long. Both constructors only pass
 * their arguments on, so BGFieldLongNullable adds nothing beyond its descriptor.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable long values</summary>
    public abstract class BGFieldLongNullableContract : BGFieldNullableA<long>
    {
        protected BGFieldLongNullableContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldLongNullableContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
