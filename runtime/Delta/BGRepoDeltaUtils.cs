using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Compares rows of the current database with the saved one (tables, fields and rows are matched by id)</summary>
    public static class BGRepoDeltaUtils
    {
        public static bool IsAdded(BGMetaEntity savedMeta, BGId entityId)
        {
            return !savedMeta.HasEntity(entityId);
        }

        public static bool IsDeleted(BGMetaEntity currentMeta, BGId entityId)
        {
            return !currentMeta.HasEntity(entityId);
        }

        /// <summary>Whether a field both tables share holds different values in the two rows</summary>
        public static bool IsChanged(BGEntity current, BGEntity saved)
        {
            if (current == null || saved == null) return false;
            var changed = false;
            ForEachMatchingField(current.Meta, saved.Meta, (field, savedField) =>
            {
                if (!changed) changed = !field.AreStoredValuesEqual(savedField, current.Index, saved.Index);
            });
            return changed;
        }

        /// <summary>Calls the action with each field of meta and the field of otherMeta with the same id and type</summary>
        public static void ForEachMatchingField(BGMetaEntity meta, BGMetaEntity otherMeta, Action<BGField, BGField> action)
        {
            meta.ForEachField(field =>
            {
                var otherField = otherMeta.GetField(field.Id, false);
                if (otherField != null && otherField.GetType() == field.GetType()) action(field, otherField);
            });
        }
    }
}
