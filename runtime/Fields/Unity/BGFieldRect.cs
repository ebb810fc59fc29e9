/*
 * Registers a field named "rect" holding Unity Rect values; storage comes from BGFieldValueA,
 * editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity Rect values</summary>
    [FieldDescriptor(Name = "rect", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerRect")]
    public class BGFieldRect : BGFieldValueA<Rect>
    {
        public BGFieldRect(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldRect(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
