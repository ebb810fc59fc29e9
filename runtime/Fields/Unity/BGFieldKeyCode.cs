/*
 * Registers a field named "keyCode" holding Unity KeyCode enum values; storage comes from
 * BGFieldValueA, editing from the named manager class.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity KeyCode values</summary>
    [FieldDescriptor(Name = "keyCode", Folder = "Unity", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerKeyCode")]
    public class BGFieldKeyCode : BGFieldValueA<KeyCode>
    {
        public BGFieldKeyCode(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldKeyCode(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
