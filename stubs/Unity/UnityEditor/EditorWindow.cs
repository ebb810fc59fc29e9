// Stand-in for Unity's API: UnityEditor.EditorWindow; open windows are kept in UnityStandIn.Windows.Open.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;
using UnityStandIn;

namespace UnityEditor
{
    public class EditorWindow : ScriptableObject
    {
        private static EditorWindow focused;
        private VisualElement root;

        public Rect position { get; set; } = new Rect(0, 0, 800, 600);

        public GUIContent titleContent { get; set; }

        public Vector2 minSize { get; set; }

        public Vector2 maxSize { get; set; }

        public bool wantsMouseMove { get; set; }

        public bool wantsMouseEnterLeaveWindow { get; set; }

        public VisualElement rootVisualElement
        {
            get { return root ?? (root = new VisualElement()); }
        }

        public static EditorWindow focusedWindow
        {
            get { return focused; }
        }

        public static T GetWindow<T>(bool utility = false, string title = null, bool focus = true) where T : EditorWindow
        {
            return (T)GetWindow(typeof(T), utility, title, focus);
        }

        public static T GetWindow<T>(string title, bool focus = true) where T : EditorWindow
        {
            return (T)GetWindow(typeof(T), false, title, focus);
        }

        /// <summary>
        /// The utility argument is ignored in this stub; Unity shows a floating utility window when
        /// it is true.
        /// </summary>
        public static EditorWindow GetWindow(Type t, bool utility = false, string title = null, bool focus = true)
        {
            var window = Windows.Open.FirstOrDefault(open => open.GetType() == t);
            if (window == null)
            {
                window = (EditorWindow)CreateInstance(t);
                window.titleContent = new GUIContent(title ?? t.Name);
                window.Show();
            }
            if (focus)
            {
                window.Focus();
            }
            return window;
        }

        public static bool HasOpenInstances<T>() where T : EditorWindow
        {
            return Windows.Open.Any(window => window is T);
        }

        public void Show()
        {
            if (!Windows.Open.Contains(this))
            {
                Windows.Open.Add(this);
            }
        }

        public void ShowAsDropDown(Rect buttonRect, Vector2 windowSize)
        {
            position = new Rect(buttonRect.x, buttonRect.yMax, windowSize.x, windowSize.y);
            Show();
            Focus();
        }

        public void Focus()
        {
            if (focused == this)
            {
                return;
            }
            var previous = focused;
            focused = this;
            if (previous != null)
            {
                SendMessage(previous, "OnLostFocus");
            }
            SendMessage(this, "OnFocus");
        }

        internal bool RepaintRequested { get; set; }

        /// <summary>
        /// Only sets RepaintRequested in this stub, where Unity redraws the window.
        /// </summary>
        public void Repaint()
        {
            RepaintRequested = true;
        }

        public void Close()
        {
            Windows.Open.Remove(this);
            if (focused == this)
            {
                focused = Windows.Top;
            }
            DestroyImmediate(this);
        }
    }
}
