/*
 * An abstract single-line text layer over BGFieldStringAContract. Both constructors only pass
 * their arguments on, and BGFieldString derives from it.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Single line texts</summary>
    public abstract class BGFieldStringContract : BGFieldStringAContract
    {
        protected BGFieldStringContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldStringContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
