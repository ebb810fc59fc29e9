/*
 * Registers a field named "quaternion" holding Unity Quaternion rotations; storage comes from
 * BGFieldValueA and editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Quaternion values</summary>
    [FieldDescriptor(Name = "quaternion", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerQuaternion")]
    public class BGFieldQuaternion : BGFieldValueA<Quaternion>
    {
        public BGFieldQuaternion(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldQuaternion(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
