/*
 * Registers a field named "ray" holding Unity Ray values; storage comes from BGFieldValueA,
 * editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Ray values</summary>
    [FieldDescriptor(Name = "ray", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerRay")]
    public class BGFieldRay : BGFieldValueA<Ray>
    {
        public BGFieldRay(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldRay(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
