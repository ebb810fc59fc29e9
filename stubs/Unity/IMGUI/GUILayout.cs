// Stand-in for Unity's API: UnityEngine.GUILayout, layout controls placed and recorded by UnityStandIn.Imgui.
using UnityStandIn;

namespace UnityEngine
{
    public static class GUILayout
    {
        private const float FieldWidth = 100f;

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.Width, width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.Height, height);
        }

        public static GUILayoutOption MinWidth(float minWidth)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth);
        }

        public static GUILayoutOption MinHeight(float minHeight)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight);
        }

        public static GUILayoutOption ExpandWidth(bool expand)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0);
        }

        public static GUILayoutOption ExpandHeight(bool expand)
        {
            return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1 : 0);
        }

        public static void Space(float pixels)
        {
            Imgui.Space(pixels);
        }

        /// <summary>
        /// Takes no room here, unlike Unity, where flexible space takes up the leftover width or
        /// height of its group.
        /// </summary>
        public static void FlexibleSpace()
        {
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            Label(new GUIContent(text), null, options);
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Label(new GUIContent(text), style, options);
        }

        public static void Label(Texture image, params GUILayoutOption[] options)
        {
            Label(new GUIContent(image), null, options);
        }

        public static void Label(GUIContent content, params GUILayoutOption[] options)
        {
            Label(content, null, options);
        }

        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            Imgui.Record("Label", Imgui.TextOf(content), null, Imgui.Place(content, style, 0, options));
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return Button(new GUIContent(text), null, options);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Button(new GUIContent(text), style, options);
        }

        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options)
        {
            return Button(new GUIContent(image), style, options);
        }

        public static bool Button(GUIContent content, params GUILayoutOption[] options)
        {
            return Button(content, null, options);
        }

        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Button("Button", content, Imgui.Place(content, style, 0, options));
        }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Toggle(value, new GUIContent(text), style, options);
        }

        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Toggle("Toggle", Imgui.TextOf(content), value, Imgui.Place(content, style, Imgui.LineHeight, options));
        }

        public static int Toolbar(int selected, GUIContent[] contents, GUIStyle style)
        {
            var rect = Imgui.Place(contents.Length * FieldWidth, Imgui.LineHeight, style, null);
            var width = rect.width / contents.Length;
            for (var i = 0; i < contents.Length; i++)
            {
                if (Imgui.Button("Tab", contents[i], new Rect(rect.x + i * width, rect.y, width, rect.height)))
                {
                    selected = i;
                }
            }
            return selected;
        }

        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Field("TextField", null, text, Imgui.Place(FieldWidth, Imgui.LineHeight, style, options));
        }

        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Field("TextArea", null, text, Imgui.Place(new GUIContent(text), style, 0, options));
        }

        /// <summary>
        /// leftValue and rightValue are ignored, so a value set by the host comes back unclamped,
        /// whereas Unity keeps the slider inside that range.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return Imgui.Field("Slider", null, value, Imgui.Place(FieldWidth, Imgui.LineHeight, null, options));
        }

        /// <summary>
        /// There is no scrolling or clipping: the given position comes back unchanged, where Unity
        /// returns it moved by the user's scrolling, and the children are laid out as a plain
        /// vertical group.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            Imgui.BeginGroup(false, null, options);
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
        {
            return BeginScrollView(scrollPosition, options);
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
        {
            return BeginScrollView(scrollPosition, options);
        }

        public static void EndScrollView()
        {
            Imgui.EndGroup();
        }
    }
}
