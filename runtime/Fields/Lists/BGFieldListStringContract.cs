/*
 * Abstract string-list base over BGFieldListA<string>; it adds only forwarding constructors.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of texts</summary>
    public abstract class BGFieldListStringContract : BGFieldListA<string>
    {
        protected BGFieldListStringContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldListStringContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
