// Stand-in for Unity's API: UnityEngine.GUI, rect-based controls; each is recorded by UnityStandIn.Imgui, a drawn texture with its colour.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public static class GUI
    {
        private static GUISkin defaultSkin;
        private static GUISkin currentSkin;
        private static string focusedControl = "";
        internal static readonly Dictionary<string, int> ControlNames = new Dictionary<string, int>();
        internal static string NextControlName;

        public static Color color { get; set; } = Color.white;

        public static Color backgroundColor { get; set; } = Color.white;

        public static bool enabled { get; set; } = true;

        public static bool changed { get; set; }

        public static GUISkin skin
        {
            get
            {
                if (currentSkin != null)
                {
                    return currentSkin;
                }
                return defaultSkin ?? (defaultSkin = ScriptableObject.CreateInstance<GUISkin>());
            }
            set { currentSkin = value; }
        }

        public static void Label(Rect position, string text)
        {
            Label(position, new GUIContent(text), null);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(position, new GUIContent(text), style);
        }

        public static void Label(Rect position, GUIContent content)
        {
            Label(position, content, null);
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            Imgui.Record("Label", Imgui.TextOf(content), null, position);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Imgui.Record("Box", text, null, position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Button(position, new GUIContent(text), style);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Button(position, new GUIContent(image), style);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return Imgui.Button("Button", content, position);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            DrawTexture(position, image, ScaleMode.StretchToFill);
        }

        /// <summary>
        /// scaleMode is ignored here, whereas Unity uses it to fit the texture into the rect.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            // recorded with the colour it is drawn in: GUI.color times the texture's (its first pixel)
            var texture = image as Texture2D;
            var tint = texture == null ? Color.white : texture.GetPixel(0, 0);
            Imgui.Record("Texture", image == null ? null : image.name, (color * tint).ToString(), position);
        }

        /// <summary>
        /// texCoords is ignored and the whole texture is drawn, unlike Unity, which draws only that
        /// part of the texture.
        /// </summary>
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
            DrawTexture(position, image);
        }

        public static void SetNextControlName(string name)
        {
            NextControlName = name;
        }

        public static void FocusControl(string name)
        {
            focusedControl = name ?? "";
            int id;
            if (ControlNames.TryGetValue(focusedControl, out id))
            {
                GUIUtility.keyboardControl = id;
            }
        }

        /// <summary>
        /// Returns whatever FocusControl last set, even after a click has moved keyboardControl to
        /// another field, whereas Unity names the control that holds keyboard focus.
        /// </summary>
        public static string GetNameOfFocusedControl()
        {
            return focusedControl;
        }
    }
}
