/*
 * Abstract base for color fields storing a UnityEngine Color through BGFieldValueA; it adds only
 * constructors that pass table, optional id and name on.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Colors</summary>
    public abstract class BGFieldColorContract : BGFieldValueA<Color>
    {
        protected BGFieldColorContract(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldColorContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
