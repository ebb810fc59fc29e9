/*
 * Shows editor drop-down windows whose content is drawn by a delegate supplied by the caller.
 * Popup gets the window through GetPopup, which stores the GUI and close callbacks and runs the
 * optional init action, then opens it as a drop-down at the mouse position or at a supplied screen
 * point. OnGUI closes the window when Action is null and otherwise draws Action inside
 * BGEditorUtility.UniformStyle; OnDestroy reports the close through onClose.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGPopup : EditorWindow
    {
        public Action<BGPopup> Action;
        private bool closeRequested;
        private Action<EditorWindow> onClose;

        public static BGPopup Popup(string titleName, float width, float height, Action<BGPopup> guiAction,
            Action<BGPopup> initAction = null, Func<Vector2> mousePositionProvider = null,
            Action<EditorWindow> onClose = null)
        {
            var bgField = GetPopup(titleName, guiAction, initAction, onClose);
            bgField.Popup(width, height, mousePositionProvider);
            return bgField;
        }

        public void Popup(float width, float height, Func<Vector2> mousePositionProvider = null)
        {
            // Event.current coordinates are local to the GUI, so they are converted to screen
            // space for ShowAsDropDown; a provider must return screen coordinates.
            var bgMousePos = mousePositionProvider != null ? mousePositionProvider() : GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
            ShowAsDropDown(new Rect(bgMousePos.x, bgMousePos.y, 2,2), new Vector2(width, height));
        }


        public static BGPopup GetPopup(string titleName, Action<BGPopup> guiAction, Action<BGPopup> initAction = null,
            Action<EditorWindow> onClose = null)
        {
            // GetWindow returns an already open BGPopup if there is one, so its callbacks are
            // replaced rather than a second window being opened.
            var window = GetWindow(typeof(BGPopup),true, titleName, true) as BGPopup;
            window.Action = guiAction;
            window.onClose = onClose;
            if (initAction != null) initAction(window);
            return window;
        }

        private void OnGUI()
        {
            if (Action == null) Close();
            else
                try
                {
                    BGEditorUtility.UniformStyle(() => Action(this));
                }
                catch (ExitGUIException)
                {
                    // ExitGUI abandons the GUI pass, so a repaint is requested before the
                    // exception is rethrown for Unity to handle.
                    Repaint();
                    throw;
                }
        }

        private void OnDestroy()
        {
            onClose?.Invoke(this);
        }

        /// <summary>
        /// Only when condition is true: shows a warning dialog with the formatted message, closes
        /// the window and ends the GUI pass.
        /// </summary>
        public void CloseIf(bool condition, string message, params object[] parameters)
        {
            if (!condition) return;
            EditorUtility.DisplayDialog(BGStrings.Instance.W1(), BGUtil.Format(message, parameters), BGStrings.Instance.L());
            Close();
            GUIUtility.ExitGUI();
        }
    }
}
