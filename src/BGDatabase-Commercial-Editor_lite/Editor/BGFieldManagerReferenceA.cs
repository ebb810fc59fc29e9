/*
 * Base editor for reference fields that edits the stored entity id rather than a resolved object.
 * It reads the raw id, lets the shared id editor show it, and writes back only an id that changed.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Abstract editor for fields bestowing references to other DB enities
    /// </summary>
    public abstract class BGFieldManagerReferenceA<T>: BGFieldManagerA
    {
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var referenceField = (BGFieldReferenceA<T>)field;
            BGId value = referenceField.GetStoredValue(entity.Index), newValue = BGFieldManagerId.Show(value, fieldContext);
            if (value == newValue) return;
            referenceField.SetStoredValue(entity.Index, newValue);
        }
    }
}
