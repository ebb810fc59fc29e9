/*
 * An abstract layer that fixes the nullable base's value type to int. Both constructors only pass
 * their arguments on, so BGFieldIntNullable adds nothing beyond its descriptor.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable int values</summary>
    public abstract class BGFieldIntNullableContract : BGFieldNullableA<int>
    {
        protected BGFieldIntNullableContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldIntNullableContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
