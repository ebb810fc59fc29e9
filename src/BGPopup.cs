using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

#if UNITY_2019_1_OR_NEWER
using Event = UnityEngine.Event;
#endif

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Window containing popup
    /// </summary>
    public partial class BGPopup2 : EditorWindow
    {
        public Action<BGPopup2> Action;
        /// <summary>
        /// Flag indicating that window has been closed from code
        /// </summary>
        private bool closeRequested;
        private Action<EditorWindow> onClose;


        /// <summary>
        /// Creates popup window and shows it
        /// </summary>
        /// <param name="titleName">Popup title</param>
        /// <param name="width">width in px</param>
        /// <param name="height">height in px</param>
        /// <param name="guiAction">What needs to be drawn</param>
        /// <param name="initAction">What needs to be done when window created. Can be null</param>
        /// <param name="mousePositionProvider">From where the popup used as dropdown must begin to expand. <see cref="GUIUtility.GUIToScreenPoint"/> (Event.current.mousePosition) is the default one</param>
        /// <param name="onClose">What needs to be done when window closed. Can be null</param>
        public static BGPopup2 Popup(string titleName, float width, float height, Action<BGPopup2> guiAction,
            Action<BGPopup2> initAction = null, Func<Vector2> mousePositionProvider = null, Action<EditorWindow> onClose = null)
        {
            var popup = GetPopup(titleName, guiAction, initAction, onClose);
            var point = mousePositionProvider == null ? GUIUtility.GUIToScreenPoint(Event.current.mousePosition) : mousePositionProvider();
            //show as menu
            popup.ShowAsDropDown(new Rect(point.x, point.y, 2, 2), new Vector2(width, height));
            return popup;
        }

        /// <summary>
        /// Creates popup window handler
        /// </summary>
        public static BGPopup2 GetPopup(string titleName, Action<BGPopup2> guiAction, Action<BGPopup2> initAction, Action<EditorWindow> onClose)
        {
            var popup = GetWindow(typeof(BGPopup2), true, titleName, true) as BGPopup2;
            popup.Action = guiAction;
            popup.onClose = onClose;

            //init window
            initAction?.Invoke(popup);
            return popup;
        }

        /// <summary>
        /// Draw popup's content
        /// </summary>
        private void OnGUI()
        {
            //Popup destroyed - can happen if we are hovering mouse over other popup element, clicked it - it closes and ressurects in other location
            if (Action == null)
            {
                Close();
                return;
            }

            try
            {
                BGEditorUtility.UniformStyle(() => { Action(this); });
            }
            catch (ExitGUIException)
            {
                Repaint();
                throw;
            }
        }

        /// <summary>
        /// Window has been destroyed
        /// </summary>
        private void OnDestroy()
        {
            onClose?.Invoke(this);
        }

        /// <summary>
        /// Close if the condition is true
        /// </summary>
        public void CloseIf(bool condition, string message, params object[] parameters)
        {
            if (!condition) return;

            EditorUtility.DisplayDialog(Tags.Error, BGUtil.Format(message, parameters), Tags.Ok);
            Close();
            GUIUtility.ExitGUI();
        }
    }
}
