/*
 * Registers a field named "ray2d" holding Unity Ray2D values; storage comes from BGFieldValueA,
 * editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Ray2D values</summary>
    [FieldDescriptor(Name = "ray2d", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerRay2d")]
    public class BGFieldRay2d : BGFieldValueA<Ray2D>
    {
        public BGFieldRay2d(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldRay2d(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
