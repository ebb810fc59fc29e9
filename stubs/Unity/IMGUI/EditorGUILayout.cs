// Stand-in for Unity's API: UnityEditor.EditorGUILayout, editor layout controls placed and recorded by UnityStandIn.Imgui.
using System;
using UnityEngine;
using UnityStandIn;

namespace UnityEditor
{
    public static class EditorGUILayout
    {
        private const float FieldWidth = 100f;

        public static Rect BeginHorizontal(params GUILayoutOption[] options)
        {
            return BeginHorizontal(null, options);
        }

        public static Rect BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
            Imgui.BeginGroup(true, style, options);
            return GUILayoutUtility.GetLastRect();
        }

        public static void EndHorizontal()
        {
            Imgui.EndGroup();
        }

        public static Rect BeginVertical(params GUILayoutOption[] options)
        {
            return BeginVertical(null, options);
        }

        public static Rect BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
            Imgui.BeginGroup(false, style, options);
            return GUILayoutUtility.GetLastRect();
        }

        public static void EndVertical()
        {
            Imgui.EndGroup();
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return GUILayout.BeginScrollView(scrollPosition, options);
        }

        /// <summary>
        /// The two scrollbar styles are ignored in this stub; Unity draws the scroll view's
        /// scrollbars with them.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
        {
            return GUILayout.BeginScrollView(scrollPosition, options);
        }

        public static void EndScrollView()
        {
            GUILayout.EndScrollView();
        }

        public static void LabelField(string label, params GUILayoutOption[] options)
        {
            LabelField(new GUIContent(label), null, null, options);
        }

        public static void LabelField(string label, GUIStyle style, params GUILayoutOption[] options)
        {
            LabelField(new GUIContent(label), null, style, options);
        }

        public static void LabelField(string label, string label2, params GUILayoutOption[] options)
        {
            LabelField(new GUIContent(label), new GUIContent(label2), null, options);
        }

        public static void LabelField(string label, string label2, GUIStyle style, params GUILayoutOption[] options)
        {
            LabelField(new GUIContent(label), new GUIContent(label2), style, options);
        }

        public static void LabelField(GUIContent label, params GUILayoutOption[] options)
        {
            LabelField(label, null, null, options);
        }

        public static void LabelField(GUIContent label, GUIStyle style, params GUILayoutOption[] options)
        {
            LabelField(label, null, style, options);
        }

        public static void LabelField(GUIContent label, GUIContent label2, params GUILayoutOption[] options)
        {
            LabelField(label, label2, null, options);
        }

        public static void LabelField(GUIContent label, GUIContent label2, GUIStyle style, params GUILayoutOption[] options)
        {
            var extra = label2 == null ? 0 : EditorGUIUtility.labelWidth;
            var rect = Imgui.Place(label2 ?? label, style, extra, options);
            Imgui.Record("Label", Imgui.TextOf(label), Imgui.TextOf(label2), rect);
        }

        /// <summary>
        /// Recorded as a plain label here; Unity's selectable label also lets the user select and
        /// copy its text.
        /// </summary>
        public static void SelectableLabel(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            Imgui.Record("Label", text, null, Imgui.Place(new GUIContent(text), style, 0, options));
        }

        public static void HelpBox(string message, MessageType type)
        {
            Imgui.Record("HelpBox", message, type.ToString(), Imgui.Place(new GUIContent(message), EditorStyles.helpBox, 0, null));
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return Field("TextField", null, text, null, options);
        }

        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("TextField", null, text, style, options);
        }

        public static string TextField(string label, string text, params GUILayoutOption[] options)
        {
            return Field("TextField", label, text, null, options);
        }

        public static string TextField(string label, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("TextField", label, text, style, options);
        }

        public static string TextField(GUIContent label, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("TextField", Imgui.TextOf(label), text, style, options);
        }

        /// <summary>
        /// Acts just like TextField in this stub; Unity's delayed fields report an edited value
        /// only after Enter is pressed or focus leaves the field.
        /// </summary>
        public static string DelayedTextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("TextField", null, text, style, options);
        }

        public static string DelayedTextField(string label, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("TextField", label, text, style, options);
        }

        public static string DelayedTextField(GUIContent label, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("TextField", Imgui.TextOf(label), text, style, options);
        }

        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Field("TextArea", null, text, Imgui.Place(new GUIContent(text), style, 0, options));
        }

        public static int IntField(int value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("IntField", null, value, style, options);
        }

        public static int IntField(string label, int value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("IntField", label, value, style, options);
        }

        public static int IntField(GUIContent label, int value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("IntField", Imgui.TextOf(label), value, style, options);
        }

        public static int DelayedIntField(int value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("IntField", null, value, style, options);
        }

        public static int DelayedIntField(string label, int value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("IntField", label, value, style, options);
        }

        public static long LongField(long value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("LongField", null, value, style, options);
        }

        public static float FloatField(float value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("FloatField", null, value, style, options);
        }

        public static float FloatField(string label, float value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("FloatField", label, value, style, options);
        }

        public static float DelayedFloatField(string label, float value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("FloatField", label, value, style, options);
        }

        public static float DelayedFloatField(GUIContent label, float value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("FloatField", Imgui.TextOf(label), value, style, options);
        }

        public static double DoubleField(double value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("DoubleField", null, value, style, options);
        }

        /// <summary>
        /// The range is ignored: the value comes back as Imgui.Field returns it, unclamped, while
        /// Unity keeps a slider's value between leftValue and rightValue (IntSlider likewise).
        /// </summary>
        public static float Slider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return Field("Slider", null, value, null, options);
        }

        public static int IntSlider(int value, int leftValue, int rightValue, params GUILayoutOption[] options)
        {
            return Field("IntSlider", null, value, null, options);
        }

        public static bool Toggle(bool value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Toggle((string)null, value, style, options);
        }

        public static bool Toggle(string label, bool value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Toggle("Toggle", label, value, FieldRect(label, style, options));
        }

        public static bool Toggle(GUIContent label, bool value, GUIStyle style, params GUILayoutOption[] options)
        {
            return Toggle(Imgui.TextOf(label), value, style, options);
        }

        public static int Popup(int selectedIndex, string[] displayedOptions, GUIStyle style, params GUILayoutOption[] options)
        {
            return Popup(null, selectedIndex, displayedOptions, style, options);
        }

        public static int Popup(string label, int selectedIndex, string[] displayedOptions, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Choice("Popup", label, selectedIndex, displayedOptions, FieldRect(label, style, options));
        }

        public static int Popup(GUIContent label, int selectedIndex, GUIContent[] displayedOptions, GUIStyle style, params GUILayoutOption[] options)
        {
            var names = Array.ConvertAll(displayedOptions, option => option.text);
            return Imgui.Choice("Popup", Imgui.TextOf(label), selectedIndex, names, FieldRect(Imgui.TextOf(label), style, options));
        }

        public static int IntPopup(int selectedValue, string[] displayedOptions, int[] optionValues, GUIStyle style, params GUILayoutOption[] options)
        {
            var index = Imgui.Choice("Popup", null, Array.IndexOf(optionValues, selectedValue), displayedOptions, FieldRect(null, style, options));
            return index >= 0 && index < optionValues.Length ? optionValues[index] : selectedValue;
        }

        public static Enum EnumPopup(Enum selected, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("EnumPopup", null, selected, style, options);
        }

        public static Enum EnumPopup(string label, Enum selected, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("EnumPopup", label, selected, style, options);
        }

        public static Enum EnumPopup(GUIContent label, Enum selected, GUIStyle style, params GUILayoutOption[] options)
        {
            return Field("EnumPopup", Imgui.TextOf(label), selected, style, options);
        }

        public static Color ColorField(Color value, params GUILayoutOption[] options)
        {
            return Field("ColorField", null, value, null, options);
        }

        public static Color ColorField(GUIContent label, Color value, params GUILayoutOption[] options)
        {
            return Field("ColorField", Imgui.TextOf(label), value, null, options);
        }

        public static Vector2 Vector2Field(string label, Vector2 value, params GUILayoutOption[] options)
        {
            return Field("Vector2Field", label, value, null, options);
        }

        public static Vector3 Vector3Field(string label, Vector3 value, params GUILayoutOption[] options)
        {
            return Field("Vector3Field", label, value, null, options);
        }

        public static Vector3 Vector3Field(GUIContent label, Vector3 value, params GUILayoutOption[] options)
        {
            return Field("Vector3Field", Imgui.TextOf(label), value, null, options);
        }

        public static Vector4 Vector4Field(string label, Vector4 value, params GUILayoutOption[] options)
        {
            return Field("Vector4Field", label, value, null, options);
        }

        public static Rect RectField(string label, Rect value, params GUILayoutOption[] options)
        {
            return Field("RectField", label, value, null, options);
        }

        public static Bounds BoundsField(string label, Bounds value, params GUILayoutOption[] options)
        {
            return Field("BoundsField", label, value, null, options);
        }

        /// <summary>
        /// Always returns false in this stub, while Unity returns true when the property has
        /// children and is expanded.
        /// </summary>
        public static bool PropertyField(SerializedProperty property, params GUILayoutOption[] options)
        {
            var drawer = property == null ? null : Drawers.For(property.ValueType);
            if (drawer == null)
            {
                Imgui.Record("PropertyField", property?.propertyPath, property == null ? null : Convert.ToString(property.GetValue()), FieldRect(null, null, options));
                return false;
            }
            // The label is the raw last path segment, so "stats.maxHp" gives "maxHp", whereas
            // Unity shows the property's nicified display name, "Max Hp".
            var label = new GUIContent(property.propertyPath.Substring(property.propertyPath.LastIndexOf('.') + 1));
            drawer.OnGUI(Imgui.Place(Imgui.ViewWidth, drawer.GetPropertyHeight(property, label), null, options), property, label);
            return false;
        }

        private static T Field<T>(string kind, string label, T value, GUIStyle style, GUILayoutOption[] options)
        {
            return Imgui.Field(kind, label, value, FieldRect(label, style, options));
        }

        /// <summary>
        /// Every field gets a fixed width: the label width, counted only when a label is given,
        /// plus 100, e.g. 150 + 100 = 250 with a labelWidth of 150; Unity's layout fields stretch
        /// to the width available instead.
        /// </summary>
        private static Rect FieldRect(string label, GUIStyle style, GUILayoutOption[] options)
        {
            var width = (string.IsNullOrEmpty(label) ? 0 : EditorGUIUtility.labelWidth) + FieldWidth;
            return Imgui.Place(width, Imgui.LineHeight, style, options);
        }
    }
}
