/*
 * Registers a field named "vector2" holding Unity Vector2 values; storage comes from
 * BGFieldValueA, editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Vector2 values</summary>
    [FieldDescriptor(Name = "vector2", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerVector2")]
    public class BGFieldVector2 : BGFieldValueA<Vector2>
    {
        public BGFieldVector2(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldVector2(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
