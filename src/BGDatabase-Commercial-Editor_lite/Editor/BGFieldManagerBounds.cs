/*
 * Edits a Bounds value through a button that opens a popup. The button caption shows the stored
 * center and extents, and the popup holds Unity's bounds editor. Its result is written back only
 * when it differs from the stored value.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldBounds
    /// </summary>
    public class BGFieldManagerBounds:BGFieldManagerWithButtonA
    {
        protected override Vector2 PopupSize => new Vector2(400, 100);

        protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            // When the field has its own string format, that text wins and the center/extents
            // template below is skipped.
            if (field.CustomStringFormatSupported) return BGUtil.ToString(field, entity.Index);

            var value = ((BGFieldBounds) field)[entity.Index];
            var center = value.center;
            var extents = value.extents;

            return BGUtil.Format(BGL10n.Get<BGFieldManagerBounds>(BGL10n.Keys.c2001), center.x, center.y, center.z, extents.x,extents.y, extents.z);
        }

        protected override void PopupGui(BGEntity entity, BGField field)
        {
            var value = ((BGFieldBounds)field)[entity.Index];
            var newValue = EditorGUILayout.BoundsField(BGL10n.Get<BGFieldManagerBounds>(BGL10n.Keys.c2002), value);
            if (value != newValue)
            {
                entityContext.SetLastUpdatedFieldId(field.Id);
                ((BGFieldBounds)field)[entity.Index] = newValue;
            }
        }
    }
}
