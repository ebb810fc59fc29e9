// Stand-in for Unity's API: UnityEditor.EditorGUI, rect-based editor controls recorded by UnityStandIn.Imgui, and change checks.
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;

namespace UnityEditor
{
    public static class EditorGUI
    {
        private static readonly Stack<bool> changeChecks = new Stack<bool>();

        public static int indentLevel { get; set; }

        public static void BeginChangeCheck()
        {
            changeChecks.Push(GUI.changed);
            GUI.changed = false;
        }

        public static bool EndChangeCheck()
        {
            var changed = GUI.changed;
            GUI.changed = (changeChecks.Count > 0 && changeChecks.Pop()) || changed;
            return changed;
        }

        /// <summary>
        /// Returns the label unchanged and tracks nothing, while Unity's BeginProperty also sets up
        /// prefab override display and the property's context menu.
        /// </summary>
        public static GUIContent BeginProperty(Rect totalPosition, GUIContent label, SerializedProperty property)
        {
            return label;
        }

        public static void EndProperty()
        {
        }

        public static Rect PrefixLabel(Rect totalPosition, GUIContent label)
        {
            var width = EditorGUIUtility.labelWidth;
            Imgui.Record("Label", Imgui.TextOf(label), null, new Rect(totalPosition.x, totalPosition.y, width, totalPosition.height));
            return new Rect(totalPosition.x + width, totalPosition.y, totalPosition.width - width, totalPosition.height);
        }

        public static bool Toggle(Rect position, bool value, GUIStyle style)
        {
            return Imgui.Toggle("Toggle", null, value, position);
        }

        public static bool Foldout(Rect position, bool foldout, string content, bool toggleOnLabelClick, GUIStyle style)
        {
            return Imgui.Toggle("Foldout", content, foldout, position);
        }

        public static string DelayedTextField(Rect position, string text, GUIStyle style)
        {
            return Imgui.Field("TextField", null, text, position);
        }

        public static Color ColorField(Rect position, Color value)
        {
            return Imgui.Field("ColorField", null, value, position);
        }

        public static Color ColorField(Rect position, GUIContent label, Color value, bool showEyedropper, bool showAlpha, bool hdr)
        {
            return Imgui.Field("ColorField", Imgui.TextOf(label), value, position);
        }

        /// <summary>
        /// Like GradientField below, only records the control and returns the value unchanged,
        /// whereas Unity lets the user edit it.
        /// </summary>
        public static AnimationCurve CurveField(Rect position, AnimationCurve value)
        {
            Imgui.Record("CurveField", null, null, position);
            return value;
        }

        public static Gradient GradientField(Rect position, GUIContent label, Gradient gradient, bool hdr)
        {
            Imgui.Record("GradientField", Imgui.TextOf(label), null, position);
            return gradient;
        }

        public static void FocusTextInControl(string name)
        {
            GUI.FocusControl(name);
        }
    }
}
