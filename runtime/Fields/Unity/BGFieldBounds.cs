/*
 * Registers the "bounds" field type, which holds Unity Bounds struct values. Both constructors
 * pass their arguments unchanged to BGFieldValueA.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Bounds values</summary>
    [FieldDescriptor(Name = "bounds", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerBounds")]
    public class BGFieldBounds : BGFieldValueA<Bounds>
    {
        public BGFieldBounds(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldBounds(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
