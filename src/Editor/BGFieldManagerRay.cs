/*
 * Edits a 3D ray through a button and popup: the caption fills a localized template with origin
 * and direction, and the popup shows two 3D vector fields. A new Ray is built and stored only when
 * either vector changed, after the field id is recorded as last updated.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldRay
    /// </summary>
    public class BGFieldManagerRay:BGFieldManagerWithButtonA
    {
        protected override Vector2 PopupSize => new Vector2(300, 100);

        protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            if (field.CustomStringFormatSupported) return BGUtil.ToString(field, entity.Index);

            var value = ((BGFieldRay) field)[entity.Index];
            var origin = value.origin;
            var direction = value.direction;

            // Six numbers fill the template: origin x, y and z, then direction x, y and z.
            return BGUtil.Format(BGL10n.Get<BGFieldManagerRay>(BGL10n.Keys.c2501), origin.x, origin.y, origin.z,direction.x,direction.y, direction.z);
        }

        protected override void PopupGui(BGEntity entity, BGField field)
        {
            var rayField = (BGFieldRay)field;
            var ray = rayField[entity.Index];
            var origin = ray.origin;
            var direction = ray.direction;

            var newOrigin = EditorGUILayout.Vector3Field(BGL10n.Get<BGFieldManagerRay>(BGL10n.Keys.c2502), origin);
            var newDirection = EditorGUILayout.Vector3Field(BGL10n.Get<BGFieldManagerRay>(BGL10n.Keys.c2503), direction);
            if (origin != newOrigin || direction != newDirection)
            {
                entityContext.SetLastUpdatedFieldId(field.Id);
                // Unity's Ray constructor normalizes the direction, so entering (0, 0, 5) stores
                // (0, 0, 1).
                rayField[entity.Index] = new Ray(newOrigin,newDirection);
            }
        }
    }
}
