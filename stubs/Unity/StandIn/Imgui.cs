// Stand-in for Unity's API (host surface): runs IMGUI frames, lays out and records the controls drawn, feeds the host's input to them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace UnityStandIn
{
    public static class Imgui
    {
        internal const float LineHeight = 18f;
        private static readonly Vector2 Nowhere = new Vector2(-1, -1);

        public static List<Control> Controls = new List<Control>();
        public static GenericMenu Menu;

        /// <summary>what the last frame threw, logged as Unity logs an exception thrown in OnGUI</summary>
        public static Exception Error;

        private static readonly Stack<LayoutGroup> groups = new Stack<LayoutGroup>();
        private static List<Control> drawn = new List<Control>();
        private static int pendingClick = -1;
        private static int pendingButton;
        private static int pendingSet = -1;
        private static string pendingValue;
        private static KeyCode pendingKey;
        private static bool pendingControl;
        private static int pendingOver = -1;
        private static int pendingPress = -1;
        private static int pendingRelease = -1;
        private static Vector2 pendingGrip;
        private static bool controlHeld;
        private static Control clickTarget;
        private static Control setTarget;
        private static string setValue;
        private static Vector2 origin;

        internal static Rect LastRect;
        internal static float ViewWidth = 400f;

        /// <summary>a click on control `index` with mouse button `button` (0 left, 1 right)</summary>
        public static void Click(int index, int button = 0)
        {
            pendingClick = index;
            pendingButton = button;
            Menu = null; // a click elsewhere closes an open context menu
        }

        internal static bool ClickPending
        {
            get { return pendingClick >= 0; }
        }

        public static void Set(int index, string value)
        {
            pendingSet = index;
            pendingValue = value;
        }

        /// <summary>a key press, with Ctrl held or not, the mouse over control `over` (or nowhere)</summary>
        public static void Key(KeyCode key, bool control = false, int over = -1)
        {
            pendingKey = key;
            pendingControl = control;
            pendingOver = over;
        }

        /// <summary>a mouse drag: pressed on control `from` at `grip` (a point of its rect, 0..1 each way; its centre by default) and moved
        /// there (a drag may start), released over control `to` (-1: not yet)</summary>
        public static void Drag(int from, int to, Vector2? grip = null)
        {
            pendingPress = from;
            pendingRelease = to;
            pendingGrip = grip ?? new Vector2(0.5f, 0.5f);
        }

        /// <summary>objects dragged in from outside the window and dropped on control `to`</summary>
        public static void Drop(UnityEngine.Object[] objects, int to)
        {
            DragAndDrop.PrepareStartDrag();
            DragAndDrop.objectReferences = objects;
            DragAndDrop.StartDrag("");
            Drag(-1, to);
        }

        public static void Choose(int index)
        {
            var menu = Menu;
            Menu = null;
            menu.Run(index);
        }

        public static string DescribeMenu()
        {
            return Menu == null ? "" : Menu.Describe();
        }

        public static void Frame(Action onGui, Rect area)
        {
            Clock.NextFrame();
            Error = null;
            var shown = Controls;
            var click = pendingClick;
            var set = pendingSet;
            var key = pendingKey;
            var press = pendingPress;
            var release = pendingRelease;
            pendingClick = pendingSet = pendingPress = pendingRelease = -1;
            pendingKey = KeyCode.None;
            origin = area.position;
            ViewWidth = area.width;
            Pass(onGui, area, EventType.Layout, Nowhere, KeyCode.None);
            try
            {
                if (press >= 0 || release >= 0)
                {
                    if (press >= 0 && press < shown.Count)
                    {
                        var pressed = shown[press].Rect;
                        var start = new Vector2(pressed.x + pressed.width * pendingGrip.x, pressed.y + pressed.height * pendingGrip.y);
                        Pass(onGui, area, EventType.MouseDown, start, KeyCode.None);
                        Pass(onGui, area, EventType.MouseDrag, start, KeyCode.None);
                    }
                    if (release >= 0 && release < shown.Count)
                    {
                        var end = shown[release].Rect.center;
                        var dropping = DragAndDrop.Started;
                        DragAndDrop.Started = false;
                        Pass(onGui, area, dropping ? EventType.DragUpdated : EventType.MouseDrag, end, KeyCode.None);
                        Pass(onGui, area, dropping ? EventType.DragPerform : EventType.MouseUp, end, KeyCode.None);
                        if (dropping)
                        {
                            Pass(onGui, area, EventType.DragExited, end, KeyCode.None);
                        }
                    }
                }
                else if (click >= 0 && click < shown.Count)
                {
                    var centre = shown[click].Rect.center;
                    clickTarget = shown[click];
                    Pass(onGui, area, EventType.MouseDown, centre, KeyCode.None);
                    Pass(onGui, area, EventType.MouseUp, centre, KeyCode.None);
                }
                else if (set >= 0)
                {
                    setTarget = set < shown.Count ? shown[set] : null;
                    setValue = pendingValue;
                    // The whole value arrives in one KeyDown pass with no key or character,
                    // whereas Unity edits a field one typed character per KeyDown event.
                    Pass(onGui, area, EventType.KeyDown, Nowhere, KeyCode.None);
                }
                else if (key != KeyCode.None)
                {
                    controlHeld = pendingControl;
                    Pass(onGui, area, EventType.KeyDown, pendingOver >= 0 && pendingOver < shown.Count ? shown[pendingOver].Rect.center : Nowhere, key);
                }
                else
                {
                    Pass(onGui, area, EventType.Repaint, Nowhere, KeyCode.None);
                    return;
                }
            }
            finally
            {
                clickTarget = setTarget = null;
                controlHeld = pendingControl = false;
                pendingButton = 0;
                pendingOver = -1;
            }
            Pass(onGui, area, EventType.Layout, Nowhere, KeyCode.None);
            Pass(onGui, area, EventType.Repaint, Nowhere, KeyCode.None);
        }

        private static void Pass(Action onGui, Rect area, EventType type, Vector2 mouse, KeyCode key)
        {
            // Outside input passes the mouse sits at (-1, -1), so nothing shows hover, and shift
            // and alt always stay false, whereas Unity's events carry the real pointer position
            // and modifier keys.
            Event.current = new Event { type = type, mousePosition = mouse, keyCode = key, control = controlHeld, button = pendingButton };
            groups.Clear();
            groups.Push(new LayoutGroup(false, 0, 0, area.width, 0, 0));
            drawn = new List<Control>();
            UnityEditor.EditorGUIUtility.LastControlID = 0;
            GUI.ControlNames.Clear();
            LastRect = new Rect(0, 0, 1, 1);
            GUI.changed = false;
            GUI.enabled = true;
            try
            {
                onGui();
            }
            catch (ExitGUIException)
            {
            }
            catch (Exception e)
            {
                Error = e;
                Debug.LogException(e);
            }
            finally
            {
                Controls = drawn;
            }
        }

        internal static Vector2 ToScreen(Vector2 point)
        {
            return point + origin;
        }

        internal static Control Record(string kind, string label, string value, Rect rect)
        {
            var control = new Control { Index = drawn.Count, Id = kind == "Label" || kind == "Texture" ? 0 : GUIUtility.GetControlID(FocusType.Passive), Kind = kind, Label = label, Value = value, Rect = rect, Disabled = !GUI.enabled };
            control.Twin = drawn.Count(c => c.Kind == kind && c.Rect == rect);
            if (GUI.NextControlName != null)
            {
                GUI.ControlNames[GUI.NextControlName] = control.Id;
                GUI.NextControlName = null;
            }
            drawn.Add(control);
            return control;
        }

        internal static string TextOf(GUIContent content)
        {
            return content == null ? null : content.text;
        }

        internal static bool Pressed(Control control)
        {
            var current = Event.current;
            // The press is matched against the recorded target rather than against the mouse
            // position and hotControl as in Unity, and only the MouseUp pass returns true.
            if (!IsTarget(control, clickTarget) || !GUI.enabled || (current.type != EventType.MouseDown && current.type != EventType.MouseUp))
            {
                return false;
            }
            var released = current.type == EventType.MouseUp;
            current.Use();
            if (released)
            {
                GUI.changed = true;
            }
            return released;
        }

        /// <summary>the control drawn where the shown one was (a control drawn only in some passes shifts the indexes)</summary>
        private static bool IsTarget(Control control, Control target)
        {
            return target != null && control.Kind == target.Kind && control.Rect == target.Rect && control.Twin == target.Twin;
        }

        internal static bool Button(string kind, GUIContent content, Rect rect)
        {
            return Pressed(Record(kind, TextOf(content), null, rect));
        }

        internal static T Field<T>(string kind, string label, T value, Rect rect)
        {
            var control = Record(kind, label, Text(value), rect);
            if (IsTarget(control, clickTarget) && Event.current.type == EventType.MouseDown)
            {
                GUIUtility.keyboardControl = control.Id;
            }
            string text;
            if (!Takes(control, out text))
            {
                return value;
            }
            T result;
            try
            {
                result = (T)Parse(text, value == null ? typeof(T) : value.GetType(), value);
            }
            catch (FormatException)
            {
                // as in Unity, text that is not a number keeps the old value
                return value;
            }
            control.Value = Text(result);
            return result;
        }

        internal static bool Toggle(string kind, string label, bool value, Rect rect)
        {
            var control = Record(kind, label, Text(value), rect);
            string text;
            if (Pressed(control))
            {
                value = !value;
            }
            else if (Takes(control, out text))
            {
                value = bool.Parse(text);
            }
            control.Value = Text(value);
            return value;
        }

        internal static int Choice(string kind, string label, int selected, string[] names, Rect rect)
        {
            // A click does nothing to this control; only a value set by the host, either an index
            // or one of the names, picks an entry, unlike a Unity popup, which opens a list on
            // click.
            var control = Record(kind, label, Name(names, selected), rect);
            string text;
            if (!Takes(control, out text))
            {
                return selected;
            }
            int index;
            if (!int.TryParse(text, out index))
            {
                index = Array.IndexOf(names, text);
            }
            control.Value = Name(names, index);
            return index;
        }

        private static string Name(string[] names, int index)
        {
            return index >= 0 && index < names.Length ? names[index] : "";
        }

        private static bool Takes(Control control, out string text)
        {
            text = setValue;
            if (!IsTarget(control, setTarget) || !GUI.enabled || Event.current.type != EventType.KeyDown)
            {
                return false;
            }
            Event.current.Use();
            GUI.changed = true;
            return true;
        }

        private static object Parse(string text, Type type, object current)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (typeof(IConvertible).IsAssignableFrom(type))
            {
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            if (text == "null" && !type.IsValueType)
            {
                return null;
            }
            var numbers = text.Split(',').Select(part => (object)float.Parse(part, CultureInfo.InvariantCulture)).ToArray();
            return Activator.CreateInstance(type, numbers);
        }

        private static string Text(object value)
        {
            var formattable = value as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            }
            return value == null ? "" : value.ToString();
        }

        private static LayoutGroup Group
        {
            get
            {
                if (groups.Count == 0)
                {
                    groups.Push(new LayoutGroup(false, 0, 0, 400, 0, 0));
                }
                return groups.Peek();
            }
        }

        internal static Rect Place(float width, float height, GUIStyle style, GUILayoutOption[] options)
        {
            var stretch = Measure(style, options, ref width, ref height);
            LastRect = Group.Next(width, height, stretch);
            return LastRect;
        }

        /// <summary>
        /// ExpandHeight options and style.stretchHeight are never read, so nothing grows to fill
        /// the height as it can in Unity.
        /// </summary>
        private static bool Measure(GUIStyle style, GUILayoutOption[] options, ref float width, ref float height)
        {
            var stretch = style == null || style.stretchWidth;
            if (style != null && style.fixedWidth > 0)
            {
                width = style.fixedWidth;
                stretch = false;
            }
            if (style != null && style.fixedHeight > 0)
            {
                height = style.fixedHeight;
            }
            foreach (var option in options ?? Array.Empty<GUILayoutOption>())
            {
                switch (option.kind)
                {
                    case GUILayoutOption.Kind.Width:
                        width = option.value;
                        stretch = false;
                        break;
                    case GUILayoutOption.Kind.MinWidth:
                        width = Math.Max(width, option.value);
                        break;
                    case GUILayoutOption.Kind.Height:
                        height = option.value;
                        break;
                    case GUILayoutOption.Kind.MinHeight:
                        height = Math.Max(height, option.value);
                        break;
                    case GUILayoutOption.Kind.ExpandWidth:
                        stretch = option.value != 0;
                        break;
                }
            }
            return stretch;
        }

        internal static Rect Place(GUIContent content, GUIStyle style, float extraWidth, GUILayoutOption[] options)
        {
            var size = (style ?? GUIStyle.none).CalcSize(content ?? GUIContent.none);
            return Place(size.x + extraWidth, size.y, style, options);
        }

        internal static void Space(float pixels)
        {
            Group.Skip(pixels);
        }

        internal static void BeginGroup(bool horizontal, GUIStyle style, GUILayoutOption[] options)
        {
            var parent = Group;
            float width = 0, height = 0;
            Measure(style, options, ref width, ref height);
            var cursor = parent.Cursor;
            groups.Push(new LayoutGroup(horizontal, cursor.x, cursor.y, width > 0 ? width : parent.Remaining, width, height));
        }

        internal static Rect EndGroup()
        {
            // An unmatched end is ignored here, whereas Unity reports an error for ending a layout
            // group that was never begun.
            if (groups.Count < 2)
            {
                return LastRect;
            }
            var group = groups.Pop();
            var size = group.Size;
            LastRect = Group.Next(size.x, size.y, group.FixedWidth <= 0);
            return LastRect;
        }
    }
}
