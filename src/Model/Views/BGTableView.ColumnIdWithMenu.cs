/*
 * Draws an Id column cell as a button that opens a context menu with a Copy id item, a separator
 * and the items from AddMenuItems. Copying puts the id on the clipboard and starts a floating "Id
 * is copied" effect at the button.
 */
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGTableView<T>
    {
        public abstract partial class ColumnIdWithMenu
        {
            protected ColumnIdWithMenu(BGMetaEntity meta, EditorWindow window) : base("Id", row => ((BGObjectI) row).Id)
            {
                Meta = meta;
                buttonRects = new Dictionary<BGId, Rect>();
                effect = new BGEditorUtility.EditorFloatingEffect(window, "Id is copied");
                Edit = (val, context) =>
                {
                    //the column has no setter, so the cell is disabled: the button must stay enabled
                    var enabled = GUI.enabled;
                    // The enabled state comes from IsGuiEnabled, or true when it is unset; the
                    // previous GUI.enabled is restored after the button.
                    GUI.enabled = IsGuiEnabled?.Invoke() ?? true;
                    var rect = GUILayoutUtility.GetRect(context.Width, context.Height, context.Options);
                    // Rects are recorded only on repaint, when layout rects hold real positions,
                    // so the copy effect can start at the button's center.
                    if (BGEditorUtility.EventIsRepaint) buttonRects[val] = rect;
                    if (ShowButton(rect, new GUIContent(val.ToString(), Tooltip), Meta, val, context)) ShowMenu(val);
                    GUI.enabled = enabled;

                    // One-shot request: the flag is cleared when the hot control is reset.
                    if (RemoveHotControlRequest)
                    {
                        RemoveHotControlRequest = false;
                        BGEditorUtility.ResetHotControl();
                    }

                    effect.Process();
                    return val;
                };
            }

            private void ShowMenu(BGId val)
            {
                // Mouse position at menu time is the effect's fallback origin when no rect was
                // recorded for the id, and is given to AddMenuItems in screen space.
                var guiPosition = Event.current.mousePosition;
                var menu = new GenericMenu();
                menu.AddItem(new GUIContent("Copy id"), false, () =>
                {
                    BGEditorUtility.CopyToClipboard(val.ToString());
                    effect.Start(buttonRects.TryGetValue(val, out var rect) ? rect.center : guiPosition);
                });
                menu.AddSeparator("");
                AddMenuItems(val, GUIUtility.GUIToScreenPoint(guiPosition), menu);
                menu.ShowAsContext();
            }
        }
    }
}
