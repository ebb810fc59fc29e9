/*
 * Registers a field named "vector3" holding Unity Vector3 values; storage comes from
 * BGFieldValueA, editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Vector3 values</summary>
    [FieldDescriptor(Name = "vector3", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerVector3")]
    public class BGFieldVector3 : BGFieldValueA<Vector3>
    {
        public BGFieldVector3(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldVector3(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
