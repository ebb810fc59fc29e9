/*
 * Registers a field named "vector4" holding Unity Vector4 values; storage comes from
 * BGFieldValueA, editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Vector4 values</summary>
    [FieldDescriptor(Name = "vector4", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerVector4")]
    public class BGFieldVector4 : BGFieldValueA<Vector4>
    {
        public BGFieldVector4(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldVector4(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
