/*
 * Opens a small drop-down editor window anchored at the mouse and runs the caller's GUI action
 * inside it on every GUI pass.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGListValueWindow : EditorWindow
    {
        protected Action<BGListValueWindow> Action;
        public static Func<Vector2> MousePositionProvider;

        public static void Popup(float width, float height, Action<BGListValueWindow> guiAction)
        {
            var window = CreateInstance<BGListValueWindow>();
            window.Action = guiAction;
            // Without a provider, the current GUI event's mouse position is converted to screen
            // coordinates, so this path needs to run during an OnGUI pass.
            var position = MousePositionProvider?.Invoke() ?? GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
            window.ShowAsDropDown(new Rect(position.x, position.y, 1, 1), new Vector2(width, height));
        }
        
        void OnGUI()
        {
            try
            {
                BGEditorUtility.WindowLayout(null, () => Action(this));
            }
            catch (ExitGUIException)
            {
                // ExitGUIException aborts the GUI pass; the window is repainted first, and the
                // rethrow lets the abort carry on.
                Repaint();
                throw;
            }
        }
    }
}
