/*
 * An abstract layer that fixes the mutable base's value type to System.Collections.Hashtable. Both
 * of its constructors only pass their arguments on.
 */
using System.Collections;

namespace BansheeGz.BGDatabase
{
    /// <summary>Fields of hashtables</summary>
    public abstract class BGFieldHashtableContract : BGFieldMutableA<Hashtable>
    {
        protected BGFieldHashtableContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldHashtableContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
