/*
 * An abstract multi-line text layer over BGFieldStringAContract. Both constructors only pass their
 * arguments on, and BGFieldText derives from it.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Multi-line texts</summary>
    public abstract class BGFieldTextContract : BGFieldStringAContract
    {
        protected BGFieldTextContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldTextContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
