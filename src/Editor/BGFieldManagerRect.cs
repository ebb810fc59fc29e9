/*
 * Edits a Rect through a button and popup. The caption shows x, y, width and height through a
 * localized template unless the field has its own string format. The popup's rect field result is
 * stored only when it differs from the stored rect, after the field id is recorded.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldRect
    /// </summary>
    public class BGFieldManagerRect : BGFieldManagerWithButtonA
    {
        protected override Vector2 PopupSize => new Vector2(300, 100);

        protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            if (field.CustomStringFormatSupported) return BGUtil.ToString(field, entity.Index);

            var value = ((BGFieldRect) field)[entity.Index];
            return BGUtil.Format(BGL10n.Get<BGFieldManagerRect>(BGL10n.Keys.c2601), value.x, value.y, value.width,value.height);
        }

        protected override void PopupGui(BGEntity entity, BGField field)
        {
            var value = ((BGFieldRect)field)[entity.Index];
            var newValue = EditorGUILayout.RectField(BGL10n.Get<BGFieldManagerRect>(BGL10n.Keys.c2602), value);
            if (value != newValue)
            {
                entityContext.SetLastUpdatedFieldId(field.Id);
                ((BGFieldRect)field)[entity.Index] = newValue;
            }
        }
    }
}
