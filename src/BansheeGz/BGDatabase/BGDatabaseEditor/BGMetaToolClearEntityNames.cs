/*
 * Tool that sets the Name of every entity in a table to null, after the user confirms. It is
 * offered only for tables that are not system tables and have no addon.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Remove entity names
    /// </summary>
    [PublicAPI]
    public class BGMetaToolClearEntityNames : BGMetaToolA
    {
        public override string Name
        {
            get
            {
                return BGStr.LE_.MetaRemoveNames();
            }
        }

        public override bool Comply(BGMetaEntity meta)
        {
            return string.IsNullOrEmpty(meta.Addon) && !meta.System;
        }

        public override void Run(BGMetaEntity meta, Vector2 currentMousePosition)
        {
            //check
            if (!BGEditorUtility.Confirm(BGStr.LE_.MetaRemoveNamesConfirm() + meta.CountEntities + BGStr.LE_.Entities())) return;
            // All renames run inside one Events.Batch call on the table's repository.
            meta.Repo.Events.Batch(()=>  meta.ForEachEntity(entity => entity.Name = null));
            
            //Alert
            BGEditorUtility.ShowInfo(BGStr.LE_.MetaRemoveNamesDone(), meta.CountEntities);
        }
    }
}
