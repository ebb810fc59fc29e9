using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.Compilation;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary> Useful utility functions for editor </summary>
    public static partial class BGEditorUtility
    {
        private static readonly GUIContent FilterLabel = new GUIContent("Filter:", "Show asset preview");
        private static readonly GUIContent ClearFilter = new GUIContent("", "Clear filter");
        /// <summary>Height of the table header</summary>
        public const int TableHeaderHeight = 18;
        /// <summary>Height of the window toolbar</summary>
        public const int ToolbarHeight = 22;
        /// <summary>Layout options for a toolbar button</summary>
        public static readonly GUILayoutOption[] OptionsToolBarButton = GetOptions(BGEditorUtility.ToolbarHeight, BGEditorUtility.ToolbarHeight);
        /// <summary>Layout options for a square with a side of minimal row height</summary>
        public static readonly GUILayoutOption[] OptionsMinRect = GetOptions(MinRowHeight, MinRowHeight);
        
        
        //tolerance for float comparison
        private const float Epsilon = 0.00001f;
        
        /// <summary> Get unity version</summary>
        public static int UnityVersion
        {
            get
            {
                // A non-zero cached value is returned directly. 2023 is stored before parsing, so
                // a failed parse leaves 2023 cached and the parse is never retried.
                if (unityVersion != 0) return unityVersion;
                unityVersion = 2023;
                try
                {
                    var value = Application.unityVersion;
                    var index = value.IndexOf('.');
                    if (index > 0) 
                        value = value.Substring(0, index);
                    // Only the major part is parsed. Example: "2021.3.5f1" gives 2021, and a value
                    // with no dot is parsed whole.
                    unityVersion = int.Parse(value);
                }
                catch (Exception)
                {
                    //ignore
                }
                return unityVersion;
            }
        }

        /// <summary> Returns a minimal row height, used by row inspector</summary> 
        public static int MinRowHeight
        {
            get
            {
                // The backing field has no initializer, so the value set here while OptionsMinRect
                // is built during static initialization is not reset later. It is always
                // ToolbarHeight (22).
                if (minRowHeight != 0) return minRowHeight;
                minRowHeight = BGEditorUtility.ToolbarHeight;
                return minRowHeight;
            }
        }

        /// <summary> Minimal width of a column, used by table view</summary>
        public const int MinColumnWidth = 16;

        /// <summary> Same as UnityEngine.Event.current.type == EventType.Repaint</summary>
        public static bool EventIsRepaint => UnityEngine.Event.current.type == EventType.Repaint;

        /// <summary> Same as UnityEngine.Event.current.type == EventType.Layout</summary>
        public static bool EventIsLayout => UnityEngine.Event.current.type == EventType.Layout;

        /// <summary> GUILayoutOption with min height</summary>
        public static GUILayoutOption MinRowHeightOption => _minRowHeightOption ?? (_minRowHeightOption = GUILayout.Height(MinRowHeight));

        //unity version
        private static int unityVersion;
        
        //minimum row height
        private static int minRowHeight;
        
        //layout options with min height
        private static GUILayoutOption _minRowHeightOption;


        /// <summary>Locks UI if condition is true, executes action and restores UI back</summary>
        [Obsolete("Use BGUsingEditor class instead")]
        public static void SwapDisabled(Action action, bool condition)
        {
            // A false condition leaves GUI.enabled as it was.
            var disabledWas = GUI.enabled;
            if (condition) GUI.enabled = false;
            action();
            GUI.enabled = disabledWas;
        }

        /// <summary>Vertical layout where you can supply GUILayoutOptions</summary>
        public static void Vertical(Action callback, params GUILayoutOption[] options)
        {
            EditorGUILayout.BeginVertical(options);
            callback();
            EditorGUILayout.EndVertical();
        }

        /// <summary>Vertical layout style</summary>
        public static void Vertical(GUIStyle style, Action callback)
        {
            EditorGUILayout.BeginVertical(style);
            callback();
            EditorGUILayout.EndVertical();
        }

        /// <summary>Vertical layout with style and GUILayoutOptions</summary>
        public static void Vertical(GUIStyle style, Action callback, params GUILayoutOption[] options)
        {
            EditorGUILayout.BeginVertical(style, options);
            callback();
            EditorGUILayout.EndVertical();
        }

        /// <summary>Horizontal layout where you can supply GUILayoutOptions</summary>
        public static void Horizontal(Action callback, params GUILayoutOption[] options)
        {
            EditorGUILayout.BeginHorizontal(options);
            callback();
            EditorGUILayout.EndHorizontal();
        }

        /// <summary>Horizontal layout style</summary>
        public static void Horizontal(GUIStyle style, Action callback)
        {
            EditorGUILayout.BeginHorizontal(style);
            callback();
            EditorGUILayout.EndHorizontal();
        }

        /// <summary>Horizontal layout with style and GUILayoutOptions</summary>
        public static void Horizontal(GUIStyle style, Action callback, params GUILayoutOption[] options)
        {
            EditorGUILayout.BeginHorizontal(style, options);
            callback();
            EditorGUILayout.EndHorizontal();
        }


        /// <summary>Swap width of the labels in gui with the lambda body</summary>
        [Obsolete("Use BGUsingEditor class instead")]
        public static void WithLabelWidth(int width, Action callback)
        {
            var was = EditorGUIUtility.labelWidth;
            EditorGUIUtility.labelWidth = width;
            callback();
            EditorGUIUtility.labelWidth = was;
        }

        /// <summary>Swap width of the fields in gui with the lambda body</summary>
        [Obsolete("Use BGUsingEditor class instead")]
        public static void WithFieldWidth(int width, Action callback)
        {
            var was = EditorGUIUtility.fieldWidth;
            EditorGUIUtility.fieldWidth = width;
            callback();
            EditorGUIUtility.fieldWidth = was;
        }

        /// <summary>Swap width of the fields and labels in gui with the lambda body</summary>
        [Obsolete("Use BGUsingEditor class instead")]
        public static void WithWidth(int labelWidth, int fieldWidth, Action callback)
        {
            var wasLabelWidth = EditorGUIUtility.labelWidth;
            var wasFieldWidth = EditorGUIUtility.fieldWidth;
            EditorGUIUtility.labelWidth = labelWidth;
            EditorGUIUtility.fieldWidth = fieldWidth;
            callback();
            EditorGUIUtility.labelWidth = wasLabelWidth;
            EditorGUIUtility.fieldWidth = wasFieldWidth;
        }


        /// <summary>Draws a table view panel with a title</summary>
        public static void TabPanel(string name, Action action)
        {
            Vertical
            (
                () =>
                {
                    Horizontal
                    (
                        () =>
                        {
                            GUILayout.Label(name, BGStyle.TableName);
                            GUILayout.FlexibleSpace();
                        }
                    );
                    Vertical(BGStyle.TableBack, action);
                    // A 4 px gap separates the panel from what follows.
                    GUILayout.Space(4);
                }
            );
        }

        /// <summary>Draws a default box with action inside</summary>
        [Obsolete("Use BGUsingEditor class instead")]
        public static void Box(Action action)
        {
            EditorGUILayout.BeginVertical(EditorStyles.helpBox);
            action();
            EditorGUILayout.EndVertical();
        }

        /// <summary>Swap color of all editor's handles with the lambda body</summary>
        [Obsolete("Use BGUsingEditor class instead")]
        public static void SwapHandlesColor(Color color, Action action)
        {
            var colorWas = Handles.color;
            Handles.color = color;
            action();
            Handles.color = colorWas;
        }

        /// <summary>Swap color of all GUI elements with the lambda body</summary>
        [Obsolete("Use BGUsingEditor class instead")]
        public static void SwapColor(Color color, Action action)
        {
            var colorWas = GUI.color;
            GUI.color = color;
            action();
            GUI.color = colorWas;
        }
        
        /// <summary>Swap color of all GUI background with the lambda body</summary>
        private static void SwapBackground(Color color, Action action )
        {
            var colorWas = GUI.backgroundColor;
            GUI.backgroundColor = color;
            action();
            GUI.backgroundColor = colorWas;
        }

        /// <summary>Yes/No dialog: if 'No' pressed, consider this gui finished</summary>
        public static void Confirm(string text, Action action)
        {
            // ExitGui throws ExitGUIException, so 'No' skips the action. The second ExitGui always
            // aborts the rest of the current GUI pass after the action.
            if (!EditorUtility.DisplayDialog(BGMessages.Confirm, text , BGMessages.Ok, BGMessages.Cancel) ) 
                ExitGui();
            action();
            ExitGui();
        }

        /// <summary>Ignores skin change, uses light or dark skin instead. </summary>
        public static void UniformStyle(Action action)
        {
            // This mutates the shared EditorStyles.label and the skin cursor color for every
            // editor view. The originals are captured here so they can be restored.
            var label = EditorStyles.label;
            var oldLabel = BGStyle.Editor_label;
            var was = label.normal.textColor;
            var wasFocused = label.focused.textColor;
            var wasCursor = GUI.skin.settings.cursorColor;
            switch (BGStyle.GuiSkin)
            {
                case BGGuiSkin.Light:
                    label.normal.textColor = Color.black;
                    label.focused.textColor = Color.black;
                    GUI.skin.settings.cursorColor = Color.black;
                    break;
                case BGGuiSkin.Dark:
                    label.normal.textColor = Color.white;
                    label.focused.textColor = Color.white;
                    GUI.skin.settings.cursorColor = Color.white;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("Unknown skin");
            }

            // Restored in finally so an exception or an ExitGUIException from the action never
            // leaves the editor skin recolored. An unknown skin throws above, before anything has
            // been changed.
            try
            {
                Vertical(BGStyle.Background, action);
            }
            finally
            {
                label.normal.textColor= was;
                label.focused.textColor = wasFocused;
                GUI.skin.settings.cursorColor = wasCursor;
            }
        }
        
        /// <summary> Calculates height without GUIElements 
        /// Useful when we want to fill the rest of the window with a panel after other elements were drawn
        /// </summary>
        public static float CalcRestHeightAtPoint(EditorWindow window, float startY = -1f)
        {
            // A negative startY means "below the last layout element", using the bottom of
            // GUILayoutUtility.GetLastRect.
            if (startY < 0)
                startY = GUILayoutUtility.GetLastRect().max.y;
            var heightTotal = window.position.height;
            // A 6 px bottom margin is kept. Example: window height 500 and startY 120 give 374.
            return heightTotal - startY - 6;
        }
        
        
        /// <summary>Constructs GUILayoutOption array  with Width and Height into one call </summary>
        public static GUILayoutOption[] GetOptions(float width, float height) => new []{GUILayout.Width(width), GUILayout.Height(height)};
        
        /// <summary>If a given condition is true - shows a dialog with an error and returns true, otherwise returns false</summary>
        [Obsolete("Use ExitIf instead")]
        public static bool ShowError(bool condition, string message, params object[] parameters)
        {
            // Returns whether the dialog was shown, so callers can stop on true.
            if (!condition) return false;
            EditorUtility.DisplayDialog(BGMessages.Error, BGUtil.Format(message, parameters), BGMessages.Ok);
            return true;
        }

        /// <summary>shows a dialog with an error</summary>
        [Obsolete("Use Exit instead")]
        public static void ShowError(string message, params object[] parameters) => EditorUtility.DisplayDialog(BGMessages.Error, BGUtil.Format(message, parameters), BGMessages.Ok);

        /// <summary>Yes/No dialog with a default text</summary>
        public static bool Confirm(string text) => EditorUtility.DisplayDialog(BGMessages.Confirm, text , BGMessages.Ok, BGMessages.Cancel);

        /// <summary>Information dialog: returns true if condition is true</summary>
        public static bool ShowInfo(string text, bool condition = true) 
        {
            if (!condition) return false;
            EditorUtility.DisplayDialog(BGMessages.Info, text, BGMessages.Ok);
            return true;
        }

        /// <summary>
        /// Surrounds action with try-catch and reports error if exception happens<br/>
        /// Returns true if exception happened
        /// </summary>
        public static bool CatchException(Action action, Action exceptionAction = null, Func<Exception, string> errorMessage = null, bool printException = true)
        {
            // ExitGUIException is Unity's way of aborting a GUI pass, so it is rethrown instead of
            // being reported as an error. Any other exception is logged, shown in a dialog and
            // reported by returning true.
            try
            {
                action();
                return false;
            }
            catch (ExitGUIException)
            {
                //pass it upper
                throw;
            }
            catch (Exception e)
            {
                if (printException) Debug.LogException(e);
                // A custom errorMessage takes precedence. Otherwise a TargetInvocationException is
                // unwrapped one level so the dialog shows the real cause.
                var message = errorMessage == null
                    ? e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message
                    : errorMessage(e);
                EditorUtility.DisplayDialog(BGMessages.InternalError, message, BGMessages.Ok);
                if (exceptionAction != null) exceptionAction();

                return true;
            }
        }

        /// <summary>Throws a runtime exception with formatted message if condition is true</summary>
        public static void Throw(bool condition, string message, params object[] parameters)
        {
            // A false condition returns without side effects.
            if (!condition) return;
            throw new BGException(message, parameters);
        }
        
        /// <summary>Centers an editor window into the middle of the editor</summary> 
        public static void Center(EditorWindow window)
        {
            // Example: main window (0, 0, 1920, 1080) and window size 400x300 give x = 760 and y =
            // 390. Only the position changes, never the size.
            var mainWindow = GetEditorMainWindowPos();
            var position = window.position;
            var w = (mainWindow.width - position.width) * 0.5f;
            var h = (mainWindow.height - position.height) * 0.5f;
            position.x = mainWindow.x + w;
            position.y = mainWindow.y + h;
            window.position = position;
        }

        
        /// <summary>Retrieves editor window position and width </summary>
        public static Rect GetEditorMainWindowPos()
        {
            // Relies on Unity's internal ContainerWindow type, found by name across all loaded
            // assemblies on every call. If the type or its members are absent, an exception is
            // thrown.
            var type = GetSubclasses(typeof(ScriptableObject)).FirstOrDefault(t => t.Name == "ContainerWindow");

            if (type == null)
                throw new MissingMemberException("Can't find ContainerWindow type");

            // Internal members read by reflection. A missing member raises MissingFieldException
            // rather than returning a default rect.
            var showModeField = type.GetField("m_ShowMode", BindingFlags.NonPublic | BindingFlags.Instance);
            var positionProperty = type.GetProperty("position", BindingFlags.Public | BindingFlags.Instance);

            if (showModeField == null || positionProperty == null)
                throw new MissingFieldException("Can't find internal fields!");


            // Only a window whose show mode matches the main window counts. If none is found,
            // NotSupportedException is thrown.
            var windows = Resources.FindObjectsOfTypeAll(type);
            foreach (var win in windows)
            {
                var value = (int) showModeField.GetValue(win);
                if (value == 4) // main window
                {
                    var pos = (Rect) positionProperty.GetValue(win, null);
                    return pos;
                }
            }

            throw new NotSupportedException("Can't find internal main window. Maybe something has changed inside Unity");
        }

        //finds all types, which are subclasses of the baseType
        private static IEnumerable<Type> GetSubclasses(Type baseType)
        {
            var result = new List<Type>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                var types = assembly.GetTypes();
                result.AddRange(types.Where(type => type.IsSubclassOf(baseType)));
            }
            return result.ToArray();
        }

        /// <summary>Executes action for each type, which has an attribute of type T</summary>
        public static void ForEachWithAttribute<T>(List<Type> types, Action<Type, T> action) where T : Attribute
        {
            foreach (var type in types)
            {
                // Attribute.GetCustomAttribute throws AmbiguousMatchException when more than one
                // attribute of T is applied.
                if (BGUtil.HasAttribute<T>(type, false)) action(type, GetAttribute<T>(type));
            }
        }
        
        /// <summary>Finds all types implementing interfaceType interface</summary>
        public static List<Type> GetImplementations(Type interfaceType)
        {
            // Only concrete classes are returned. Interfaces and abstract types are filtered out.
            var result = new List<Type>();
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblies)
            {
                result.AddRange(
                    from type in assembly.GetTypes()
                    where
                        interfaceType.IsAssignableFrom(type)
                        && type.IsClass && !type.IsAbstract
                    select type
                );
            }
            return result;
        }
        
        /// <summary>Gets a type attribute or null if this type does not have this type attribute</summary>
        public static T GetAttribute<T>(Type type) where T : Attribute =>
            (T) Attribute.GetCustomAttribute(type, typeof(T));

        /// <summary>Creates an instance of the type with a given name, using provided constructor parameters</summary>
        public static T Create<T>(string typeName, params object[] parameters)
        {
            // An unknown type name throws BGException instead of returning null.
            var type = BGUtil.GetType(typeName);
            if (type == null)
                throw new BGException(BGMessages.ErrorUnknownType, typeName);
            // Activator picks the constructor whose parameters match the runtime types of
            // 'parameters' and throws if there is none.
            return (T) Activator.CreateInstance(type, parameters);
        }

        /// <summary>Loads asset by its short name. Returns null if not found</summary>
        public static T LoadAssetByName<T>(string name) where T : UnityEngine.Object
        {
            var path = FindAssetPathByName(name);
            return path == null ? null : AssetDatabase.LoadAssetAtPath<T>(path);
        }

        /// <summary>Finds asset path(relative to Assets/) by its short name. Returns null if not found</summary>
        public static string FindAssetPathByName(string name)
        {
            // FindAssets treats the name as a search filter, so several assets can match. Only the
            // first GUID returned is used.
            var foundSettingsAssets = AssetDatabase.FindAssets(name);
            if (foundSettingsAssets == null || foundSettingsAssets.Length == 0) return null;
            return AssetDatabase.GUIDToAssetPath(foundSettingsAssets[0]);
        }

        /// <summary>Button with style BGStyle.Button</summary>
        public static bool Button(string message, int width = 0)
        {
            // A width of 0 lets the button take its natural layout width.
            return width != 0 ? GUILayout.Button(message, BGStyle.Button, GUILayout.Width(width)) : GUILayout.Button(message, BGStyle.Button);
        }

        /// <summary>Button with style BGStyle.Button</summary>
        public static bool Button(GUIContent message, int width = 0)
        {
            return width != 0 ? GUILayout.Button(message, BGStyle.Button, GUILayout.Width(width)) : GUILayout.Button(message, BGStyle.Button);
        }

        /// <summary>Draws internal library message</summary>
        public static void MessageField(string message, params string[] args)
        {
            EditorGUILayout.BeginVertical(BGStyle.Attention);
            EditorGUILayout.SelectableLabel(BGUtil.Format(message, args), BGStyle.LabelMultiline);
            EditorGUILayout.EndVertical();
        }
        
        /// <summary>Int field without additional style applied which prevents slider when field has lost focus</summary>
        public static void IntField(int value, Action<int> callback, params GUILayoutOption[] options)
        {
            var anotherValue = EditorGUILayout.IntField(value, BGStyle.Editor_textField, options);
            // The callback fires only on a real change, not on every GUI pass.
            if (value == anotherValue) return;
            callback(anotherValue);
        }
        
        /// <summary>Int field without additional style applied which prevents slider when field has lost focus</summary>
        public static void IntField(string message, int value, Action<int> callback, params GUILayoutOption[] options)
        {
            var anotherValue = EditorGUILayout.IntField(message, value, BGStyle.Editor_textField, options);
            if (value == anotherValue) return;
            callback(anotherValue);
        }
        
        /// <summary>Int field without additional style applied which prevents slider when field has lost focus</summary>
        public static void IntField(GUIContent message, int value, Action<int> callback, params GUILayoutOption[] options)
        {
            var anotherValue = EditorGUILayout.IntField(message, value, BGStyle.Editor_textField, options);
            if (value == anotherValue) return;
            callback(anotherValue);
        }

        /// <summary>Delayed Int field without additional style applied which prevents slider when field has lost focus</summary>
        public static void IntFieldDelayed(int value, GUIStyle style, Action<int> callback, params GUILayoutOption[] options)
        {
            var anotherValue = EditorGUILayout.DelayedIntField(value, style, options);
            if (value == anotherValue) return;
            callback(anotherValue);
        }
        
        /// <summary>Delayed Int field without additional style applied which prevents slider when field has lost focus</summary>
        public static void IntFieldDelayed(string message, int value, GUIStyle style,  Action<int> callback, params GUILayoutOption[] options)
        {
            var anotherValue = EditorGUILayout.DelayedIntField(message, value, style, options);
            if (value == anotherValue) return;
            callback(anotherValue);
        }
        
        /// <summary>Long field that goes with a delay</summary>
        public static void LongField(int value, Action<long> callback)
        {
            // The value is edited as text. Parse errors (bad format or overflow) are ignored and
            // the callback is not called, leaving the value unchanged.
            var anotherValue = EditorGUILayout.DelayedTextField(value.ToString(), BGStyle.Editor_textField);
            if (!string.Equals(anotherValue, value.ToString()))
            {
                try
                {
                    var longValue = long.Parse(anotherValue);
                    callback(longValue);
                }
                catch (Exception ex)
                {
                    // ExitGUIException thrown by the callback must still reach Unity, so only it
                    // is rethrown.
                    if (ex is ExitGUIException)
                    {
                        throw;
                    }
                    // ignored
                }
            }
        }

        /// <summary>Editor, that allows you to change a vector with a callback</summary>
        public static void Vector3Field(string name, string tooltip, Vector3 value, Action<Vector3> action)
        {
            var vector = EditorGUILayout.Vector3Field(new GUIContent(name) {tooltip = tooltip}, value);
            if (AnyChange(vector, value)) action(vector);
        }

        /// <summary>Prints a texture in the input field. Returns true if button was pressed</summary>
        public static bool ButtonWithIcon(int width, int height, Texture2D icon, string tooltip)
        {
            // Equal minimum and maximum sizes give a button of exactly width x height pixels.
            return GUI.Button(GUILayoutUtility.GetRect(width,width, height,height, new GUIStyle() {fixedWidth = width, fixedHeight = height, stretchWidth = false, stretchHeight = false}), new GUIContent(icon, tooltip),GUIStyle.none);
        }

        /// <summary>Draws a toggle with a label</summary>
        public static void Toggle(string label, bool value, Action<bool> setter, params GUILayoutOption[] options)
        {
            var changed = GUILayout.Toggle(value, label, BGStyle.Editor_toggle, options);
            if (changed != value) setter(changed);
        }
        
        /// <summary>
        /// Draws a toggle with a label. Use this toggle inside the<br/>
        /// BGUtil.SwapColor(new Color(1f, 0.94f, 0.66f), OnGui);
        /// </summary>
        public static void EditorToggle(GUIContent label, bool value, Action<bool> setter, params GUILayoutOption[] options)
        {
            var changed = EditorGUILayout.Toggle(label, value, BGStyle.Editor_Toggle, options);
            if (changed != value) setter(changed);
        }

        /// <summary>
        /// Draws a toggle with a label. Use this toggle inside the<br/>
        /// BGUtil.SwapColor(new Color(1f, 0.94f, 0.66f), OnGui);
        /// </summary>
        public static void EditorToggle(string label, bool value, Action<bool> setter, params GUILayoutOption[] options)
        {
            var changed = EditorGUILayout.Toggle(label, value, BGStyle.Editor_Toggle, options);
            if (changed != value) setter(changed);
        }

        /// <summary>Draws a toggle with a label</summary>
        public static void Toggle(GUIContent label, bool value, Action<bool> setter, params GUILayoutOption[] options)
        {
            var changed = GUILayout.Toggle(value, label, BGStyle.Editor_toggle, options);
            if (changed != value) setter(changed);
        }

        /// <summary>Draws a popup</summary>
        public static void Popup(string name, int index, string[] options, Action<int> action)
        {
            var was = index;
            index = EditorGUILayout.Popup(name, index, options, BGStyle.Editor_MiniPopup);
            if (was != index) action(index);
        }
        
        /// <summary>Delayed text field</summary>
        public static void DelayedTextField(string message, string value, Action<string> setter)
        {
            var newName = EditorGUILayout.DelayedTextField(message, value, BGStyle.Editor_textField);
            if (!string.Equals(value, newName)) setter(newName);
        }

        /// <summary>Delayed text field</summary>
        public static void DelayedTextField(GUIContent content, string value, Action<string> setter)
        {
            var newName = EditorGUILayout.DelayedTextField(content, value, BGStyle.Editor_textField);
            if (!string.Equals(value, newName)) setter(newName);
        }

        /// <summary>Text field</summary>
        public static void TextField(GUIContent content, string value, Action<string> setter, params GUILayoutOption[] options)
        {
            var newName = EditorGUILayout.TextField(content, value, BGStyle.Editor_textField, options);
            if (!string.Equals(value, newName)) setter(newName);
        }
        
        /// <summary>Text field</summary>
        public static void TextField(string message, string value, Action<string> setter)
        {
            var newName = EditorGUILayout.TextField(message, value, BGStyle.Editor_textField);
            if (!string.Equals(value, newName)) setter(newName);
        }
        
        /// <summary>Float field</summary>
        public static void FloatField(string message, float value, Action<float> setter)
        {
            var newName = EditorGUILayout.FloatField(message, value, BGStyle.Editor_textField);
            // Changes of 0.00001 or less are ignored. Example: 1.0 to 1.000005 does not call the
            // setter.
            if (AnyChange(value, newName)) setter(newName);
        }
        
        /// <summary>Delayed Float field</summary>
        public static void DelayedFloatField(string message, float value, Action<float> setter)
        {
            var newName = EditorGUILayout.DelayedFloatField(message, value, BGStyle.Editor_textField);
            if (AnyChange(value, newName)) setter(newName);
        }
        
        /// <summary>Delayed Float field</summary>
        public static void DelayedFloatField(GUIContent content, float value, Action<float> setter)
        {
            var newName = EditorGUILayout.DelayedFloatField(content, value, BGStyle.Editor_textField);
            if (AnyChange(value, newName)) setter(newName);
        }
        
        /// <summary>Shows a label with a style BGStyle.Editor_label. Fixed width label</summary>
        public static void Label(string label, int width) => Label(label, GUILayout.Width(width));

        
        /// <summary>Shows a label with a given style with params options</summary>
        public static void Label(string label) => Label(label, null);
        
        /// <summary>Shows a label with a given style with params options</summary>
        public static void Label(string label, params GUILayoutOption[] @params) => GUILayout.Label(label, BGStyle.Editor_label, @params);
        
        /// <summary>Shows a label with a given style with params options</summary>
        public static void LabelWithStyle(string label, GUIStyle style, params GUILayoutOption[] @params) => GUILayout.Label(label, style ?? BGStyle.Editor_label, @params);
        

        /// <summary>Shows a label with a style BGStyle.Editor_label. Fixed width label</summary>
        public static void Label(GUIContent label, int width) => Label(label, GUILayout.Width(width));

        
        /// <summary>Shows a label with a given style with params options</summary>
        public static void Label(GUIContent label) => Label(label, null);
        
        /// <summary>Shows a label with a given style with params options</summary>
        public static void Label(GUIContent label, params GUILayoutOption[] @params) => GUILayout.Label(label, BGStyle.Editor_label,@params);

        /// <summary>Shows an GUI enum popup control</summary>
        public static void EnumPopup<T>(GUIContent guiContent, T value, Action<T> setter)
        {
            // The casts through object let a generic T reach EnumPopup, so T must be an enum or an
            // InvalidCastException is thrown.
            var result = (T) (object) EditorGUILayout.EnumPopup(guiContent, (Enum) (object) value, BGStyle.Editor_MiniPopup);
            if (Equals(result, value)) return;
            setter(result);
        }

        /// <summary>Instantiates and registers an Objects that are implementing specified interface</summary>
        public static void LoadManagers<T, TA>(List<Type> types, Dictionary<Type, T> type2Manager) where TA : BGAttributeWithManager
        {
            types.ForEach
            (
                type =>
                {
                    var attribute = GetAttribute<TA>(type);
                    // A type without the attribute or without a manager type name is logged and
                    // skipped, not treated as an error.
                    if (Log(attribute == null, BGMessages.ErrorManagerClassAttribute, type.FullName)) return;
                    if (Log(string.IsNullOrEmpty(attribute.ManagerType), BGMessages.ErrorManagerClass, type.FullName))
                        return;

                    T manager;
                    try
                    {
                        // A creation failure is logged and the type is skipped, so one broken
                        // manager does not stop the others.
                        manager = BGUtil.Create<T>(attribute.ManagerType);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(BGMessages.ErrorManagerType + attribute.ManagerType);
                        Debug.LogException(e);
                        return;
                    }

                    if (Log(manager == null, BGMessages.ErrorConstructor, attribute.ManagerType, type.FullName))
                        return;
                    // Dictionary.Add throws on a duplicate key, so each type must appear once and
                    // must not already be registered.
                    type2Manager.Add(type, manager);
                }
            );
        }

        /// <summary>Returns path relative to Assets/ of the absolute path<br/>
        /// If path is not within Assets/ returns path unchanged</summary>
        public static string GetRelativePath(string path)
        {
            if(!PathUnderProject(path)) return path;
            
            // Both paths are normalized the same way so the prefix length of dataPath can be cut
            // off. Example: dataPath "/Proj/Assets" and path "/Proj/Assets/Data/db.bytes" give the
            // substring "/Data/db.bytes".
            path = Path.GetFullPath(path);
            var dataPath = Path.GetFullPath(Application.dataPath);
            var substring = path.Substring(dataPath.Length);
            // The leading separator is removed because Path.Combine returns the second argument
            // alone when it is rooted, which would drop "Assets". The example ends as
            // "Assets/Data/db.bytes".
            if (Path.IsPathRooted(substring)) substring = substring.Substring(1);
            path = Path.Combine("Assets", substring);

            return path;
        }

        /// <summary>If given path points to a folder within Assets/</summary>
        public static bool PathUnderProject(string path) => Path.GetFullPath(path).StartsWith(Path.GetFullPath(Application.dataPath), StringComparison.Ordinal);

        /// <summary>Combines path(relative to Assets/) with name and extensions</summary>
        public static string CombinePath(string path, string newName, string extension) => Path.Combine(GetAbsolutePath(path), newName + extension);

        /// <summary>Transforms relative path into the absolute one</summary>
        public static string GetAbsolutePath(string path)
        {
            // Strips the six characters of "Assets". Example: "Assets/Data" becomes "/Data", then
            // "Data", then dataPath combined with "Data". Plain "Assets" becomes empty and maps to
            // dataPath itself.
            if (path.StartsWith("Assets", StringComparison.Ordinal)) path = path.Substring(6, path.Length - 6);
            // A rooted remainder would make Path.Combine discard dataPath, so its leading
            // separator is removed.
            if (Path.IsPathRooted(path)) path = path.Substring(1);
            return Path.Combine(Application.dataPath, path);
        }

        /// <summary>Opens folder selection dialog</summary>
        public static void OpenFolder(string message, string initPath, Action<string> setValue, bool exitGui = true)
        {
            // An empty result means the dialog was cancelled. ExitGui then throws, so setValue is
            // never called with an empty path.
            var path = EditorUtility.OpenFolderPanel(message, initPath ?? Application.dataPath, null);
            if (string.IsNullOrEmpty(path)) ExitGui();
            ExitIf(!Directory.Exists(path), BGMessages.FolderDoesNotExist + path + BGMessages.For);

            setValue(path);
            // Pass exitGui = false to keep drawing the current GUI after the value is set.
            if (exitGui) ExitGui();
        }
        
        /// <summary>Opens folder selection dialog and translates path into the path relative to Assets/</summary>
        public static void OpenFolderInProject(string message, string initPath, Action<string> setValue)
        {
            var path = EditorUtility.OpenFolderPanel(message, initPath ?? Application.dataPath, null);
            if (string.IsNullOrEmpty(path)) ExitGui();
            ExitIf(!path.StartsWith(Application.dataPath), BGMessages.FolderNotInAssets);
            ExitIf(!Directory.Exists(path), BGMessages.FolderDoesNotExist + path + BGMessages.For);
            // The value passed to setValue is relative to the project, such as "Assets/Data".
            path = GetRelativePath(path);

            setValue(path);
            ExitGui();
        }
        
        /// <summary>Opens file selection dialog</summary>
        public static void OpenFile(string title, string initPath, string extensions, Action<string> setValue)
        {
            var path = EditorUtility.OpenFilePanel(title, initPath ?? Application.dataPath, extensions);
            if (string.IsNullOrEmpty(path)) ExitGui();
            setValue(path);
            ExitGui();
        }
        
        /// <summary>Opens file selection dialog and checks that the file is within Assets/</summary>
        public static void OpenFileInProject(string title, string initPath, string extensions, Action<string> setValue)
        {
            // Unlike OpenFolderInProject, setValue receives the absolute path. A path outside
            // Assets aborts through ExitIf before setValue runs.
            OpenFile
            (
                title, initPath, extensions,
                path =>
                {
                    ExitIf(!path.StartsWith(Application.dataPath), BGMessages.FolderNotInAssets);
                    setValue(path);
                }
            );
        }

        /// <summary>Saves file selection dialog</summary>
        public static void SaveFile(string title, string initPath, string name, string extension, Action<string> setValue)
        {
            var path = EditorUtility.SaveFilePanel(title, initPath ?? Application.dataPath, name, extension);
            if (string.IsNullOrEmpty(path)) ExitGui();
            setValue(path);
            ExitGui();
        }
        
        /// <summary>Saves file selection dialog with the path relative to the project</summary>
        public static void SaveFileInProject(string title, string name, string extension, string message, Action<string> setValue)
        {
            // The returned path is already relative to the project. Cancelling yields an empty
            // string and aborts the GUI.
            var path = EditorUtility.SaveFilePanelInProject(title, name, extension, message);
            if (string.IsNullOrEmpty(path)) ExitGui();
            setValue(path);
            ExitGui();
        }

        /// <summary>Starts dragging</summary>
        public static void DragStart(Rect rect, UnityEngine.Object obj)
        {
            var currentEvent = UnityEngine.Event.current;
            // Only a mouse drag that starts inside rect begins a drag, and Use() consumes the
            // event so other controls ignore it.
            if (UnityEngine.Event.current.type != EventType.MouseDrag || !rect.Contains(currentEvent.mousePosition)) return;
            // PrepareStartDrag clears data left from any earlier drag before the new object is
            // set.
            DragAndDrop.PrepareStartDrag();
            DragAndDrop.objectReferences = new []{obj};
            DragAndDrop.StartDrag("Dragging");
            UnityEngine.Event.current.Use();
        }

        /// <summary>Executes 'action' when a single object is dragged inside the area</summary>
        public static void DragArea<T>(Rect rect, Action<T> dragPerformed)
        {
            var currentEvent = UnityEngine.Event.current;
            switch (currentEvent.type)
            {
                case EventType.DragUpdated:
                case EventType.DragPerform:
                    //do nothing if not in area
                    if (!rect.Contains(currentEvent.mousePosition)) return;
                    var objectReferences = DragAndDrop.objectReferences;
                    //do nothing if no objects references
                    if (objectReferences == null || objectReferences.Length == 0) return;
                    // Setting Copy on DragUpdated too makes the cursor show that the area accepts
                    // the drop.
                    DragAndDrop.visualMode = DragAndDropVisualMode.Copy;
                    if (currentEvent.type == EventType.DragPerform)
                    {
                        // The drop is accepted even when no object is of type T. In that case the
                        // callback is not invoked.
                        DragAndDrop.AcceptDrag();
                        var value = objectReferences.OfType<T>().FirstOrDefault();
                        if (value!=null) 
                            dragPerformed.Invoke(value);
                    }

                    break;
            }
        }

        /// <summary>Executes 'action' when multiple objects are dragged inside the area</summary>
        public static void DragAreaMulti<T>(Rect rect, Action<List<T>> dragPerformed)
        {
            var currentEvent = UnityEngine.Event.current;
            switch (currentEvent.type)
            {
                case EventType.DragUpdated:
                case EventType.DragPerform:
                    //do nothing if not in area
                    if (!rect.Contains(currentEvent.mousePosition)) return;
                    var objectReferences = DragAndDrop.objectReferences;
                    //do nothing if no objects references
                    if (objectReferences == null || objectReferences.Length == 0) return;
                    DragAndDrop.visualMode = DragAndDropVisualMode.Copy;
                    if (currentEvent.type == EventType.DragPerform)
                    {
                        DragAndDrop.AcceptDrag();
                        // Only objects of type T are passed on. An empty result skips the
                        // callback.
                        var value = objectReferences.OfType<T>().ToList();
                        if (value.Count>0) 
                            dragPerformed.Invoke(value);
                    }

                    break;
            }
        }
        
        /// <summary>Compares 2 vectors</summary>
        public static bool AnyChange(Vector3 vector1, Vector3 vector2) => vector1 != vector2;
        
        /// <summary>Compares 2 floats</summary>
        public static bool AnyChange(float value1, float value2) => Math.Abs(value1 - value2) > Epsilon;

        /// <summary>If a given condition is true - prints to a Unity editor Log.</summary>
        public static bool Log(bool condition, string message, params object[] parameters)
        {
            if (!condition) return false;
            Debug.Log(BGUtil.Format(message, parameters));
            return true;
        }


        /// <summary>foldout element</summary>
        public static bool Foldout(bool foldout, string content) => EditorGUI.Foldout(GUILayoutUtility.GetRect(40, 40, 16, 16, EditorStyles.foldout), foldout, content, true, EditorStyles.foldout);
        
        /// <summary>
        /// <para>Ends indent level in the gui</para>
        /// <para>https://answers.unity.com/questions/701949/what-is-the-usage-of-indentlevel-in-editorgui.html</para>
        /// </summary>
        public static void EndIndent(int steps = 2)=> EditorGUI.indentLevel -= steps;

        /// <summary>
        /// <para>Starts an intent level for the gui</para>
        /// <para>https://answers.unity.com/questions/701949/what-is-the-usage-of-indentlevel-in-editorgui.html</para>
        /// </summary>
        public static void StartIndent(int steps = 2)=> EditorGUI.indentLevel += steps;
        
        
        /// <summary>If the consumed part of action changes any gui value - fires event <i>onChange</i></summary>
        public static void ChangeCheck(Action action, Action onChange)
        {
            // Only changes made by GUI controls inside the action count.
            EditorGUI.BeginChangeCheck();
            action();
            var changedThings = EditorGUI.EndChangeCheck();
            if (changedThings) onChange();
        }

        /// <summary> Changes nullable value to the value provided by 'valueProvider' </summary>
        public static T Assign<T>(ref T nullable, Func<T> valueProvider) where T:class =>  nullable ?? (nullable = valueProvider());
        
        /// <summary> The same as EditorGUILayout.BeginScrollView(scrollPosition, options);</summary>
        public static void ScrollView(ref Vector2 scrollPosition, Action action)
        {
            // The caller must keep scrollPosition between GUI passes for the scroll offset to
            // persist.
            scrollPosition = EditorGUILayout.BeginScrollView(scrollPosition);
            action();
            EditorGUILayout.EndScrollView();
        }

        /// <summary>
        /// Lazily creates a 1x1 texture in the caller's field and returns the cached one
        /// afterwards.
        /// </summary>
        public static Texture2D Texture1X1(ref Texture2D texture, Func<Color> getter)
        {
            // Unity's overloaded == treats a destroyed texture as null, so it is recreated here.
            // The getter runs only when a texture has to be made.
            if (texture != null) return texture; 
            texture = Texture1X1(getter());
            return texture;
        }
        
        /// <summary>
        /// Creates a new 1x1 texture filled with the given color. Each call allocates a new
        /// texture.
        /// </summary>
        public static Texture2D Texture1X1(Color color)
        {
            // One pixel without mipmaps. SetPixel only takes effect after Apply, so Apply must
            // follow it.
            var texture = new Texture2D(1,1, TextureFormat.ARGB32, false);
            texture.SetPixel(0, 0, color);
            texture.Apply(false);
            return texture;
        }

        /// <summary>Runs an action with a progress bar on a later editor update, then reports finish, success or failure</summary>
        public static void RunWithProgressBar(Action action, Action finished, Action success, Action<Exception, string> failure, BGWindowWithAttenuation window)
        {
            if (window != null) window.Attenuate = true;
            // Steps start at -1, so the first update does nothing, the second shows the progress
            // bar and the third runs the action. The editor therefore gets two updates to show the
            // attenuated window and the bar before the blocking work starts.
            var step = -1;

            void Update()
            {
                step++;
                switch (step)
                {
                    case 1:
                        EditorUtility.DisplayProgressBar("Processing...", "", 0.1f);
                        return;
                    case 2:
                        Exception error = null;
                        try
                        {
                            // ExitGUIException is swallowed here and below because this runs from
                            // EditorApplication.update, outside any GUI pass, so there is nothing
                            // for it to abort.
                            action();
                        }
                        catch (ExitGUIException)
                        {
                        }
                        catch (Exception e)
                        {
                            error = e;
                            Debug.LogException(e);
                        }
                        finally
                        {
                            if (window != null) window.Attenuate = false;
                            EditorUtility.ClearProgressBar();
                            // Unsubscribing in finally keeps the update running exactly once, even
                            // when the action throws. Window attenuation and the progress bar are
                            // cleared before any callback runs, so 'finished', 'success' and
                            // 'failure' see the normal editor state.
                            EditorApplication.update -= Update;
                        }

                        try
                        {
                            // 'finished' always runs before 'success' or 'failure', whatever the
                            // outcome of the action.
                            finished?.Invoke();
                        }
                        catch (ExitGUIException)
                        {
                        }

                        try
                        {
                            if (error == null) success?.Invoke();
                            else failure?.Invoke(error, GetMessage(error));
                        }
                        catch (ExitGUIException)
                        {
                        }
                        return;
                }
            }

            EditorApplication.update += Update;
        }

        /// <summary>Generates an entity name, which is not used by any entity of the meta. Returns null if meta has empty names</summary>
        public static string GenerateEntityName(BGMetaEntity meta, string baseName = null)
        {
            // Metas with empty names need no generated name, so null is returned.
            if (meta.EmptyName) return null;
            // An empty or null baseName falls back to the meta name.
            var prefix = string.IsNullOrEmpty(baseName) ? meta.Name : baseName;
            string name;
            long counter = 0;
            do
            {
                // Candidates are prefix0, prefix1 and so on, and the first unused one is taken.
                // Example: with "Item0" and "Item1" present, the result is "Item2". Each candidate
                // costs one GetEntity lookup.
                name = prefix + counter++;
            } while (meta.GetEntity(name) != null);
            return name;
        }

        /// <summary>Copies the value to the system clipboard</summary>
        public static void CopyToClipboard(string value) => EditorGUIUtility.systemCopyBuffer = value;

        /// <summary>Gets the value from the system clipboard</summary>
        public static string GetClipboardValue() => EditorGUIUtility.systemCopyBuffer;

        /// <summary>Invokes the action after a given number of editor updates</summary>
        public static void InvokeDelayed(int steps, Action action, Action<Exception, string> failure = null)
        {
            // The counter is incremented before the comparison, so steps of 0 or 1 run the action
            // on the first update and steps = 3 runs it on the third.
            var counter = 0;
            // Declared as null first so the lambda can refer to itself when unsubscribing.
            EditorApplication.CallbackFunction update = null;
            update = () =>
            {
                counter++;
                if (steps > counter) return;
                try
                {
                    action();
                }
                catch (ExitGUIException)
                {
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    if (failure != null)
                    {
                        try
                        {
                            failure(e, GetMessage(e));
                        }
                        catch (ExitGUIException)
                        {
                        }
                    }
                }
                finally
                {
                    // Removed in finally so the action runs only once, even if it or 'failure'
                    // throws.
                    EditorApplication.update -= update;
                }
            };
            EditorApplication.update += update;
        }

        /// <summary>Gets a message of the exception, unwrapping reflection invocation exceptions</summary>
        public static string GetMessage(Exception exception)
        {
            var message = exception.Message;
            // Only a TargetInvocationException is unwrapped, and by at most two levels. Example:
            // an invocation exception wrapping another invocation exception that wraps an
            // InvalidOperationException yields the InvalidOperationException message.
            // CatchException unwraps just one level.
            if (!(exception is TargetInvocationException) || exception.InnerException == null) return message;
            message = exception.InnerException.Message;
            if (exception.InnerException.InnerException != null) message = exception.InnerException.InnerException.Message;
            return message;
        }

        /// <summary>Gets the name of the entity to display, using a custom name field if it is set</summary>
        public static string GetEntityName(BGEntity entity)
        {
            var meta = entity.Meta;
            if (!IsMetaHasCustomNameField(meta))
            {
                var name = entity.Name;
                // Unnamed entities are shown by index. Example: index 5 gives "#5".
                if (string.IsNullOrEmpty(name)) return "#" + entity.Index;
                return name;
            }

            // The custom name field is read as a string, and an empty value falls back to the
            // index as well.
            var customName = entity.Get<string>(BGSettingsEditor.Model.GetNameFieldId(meta.Id));
            if (string.IsNullOrEmpty(customName)) return "#" + entity.Index;
            return customName;
        }

        /// <summary>If the meta has a custom string field, which is used as a name</summary>
        public static bool IsMetaHasCustomNameField(BGMetaEntity meta)
        {
            var fieldId = BGSettingsEditor.Model.GetNameFieldId(meta.Id);
            // An empty id means no custom field is configured for this meta.
            if (fieldId.IsEmpty) return false;
            var field = meta.GetField(fieldId, false);
            // The field must still exist and hold strings, otherwise the entity name is used.
            return field != null && field.ValueType == typeof(string);
        }

        /// <summary>Resets controls and exits the current gui</summary>
        public static void ExitGui()
        {
            // GUIUtility.ExitGUI throws, so controls must be reset first. No statement after a
            // call to ExitGui ever runs.
            ResetHotControl();
            GUIUtility.ExitGUI();
        }

        /// <summary>Resets hot and keyboard controls</summary>
        public static void ResetHotControl()
        {
            GUIUtility.hotControl = 0;
            GUIUtility.keyboardControl = 0;
        }

        /// <summary>Draws a window with an optional title and the content</summary>
        public static void WindowLayout(string titleName, Action action)
        {
            UniformStyle
            (
                () =>
                {
                    if (titleName != null)
                    {
                        Horizontal
                        (
                            BGStyle.WindowTitle,
                            () =>
                            {
                                EditorGUILayout.LabelField(GUIContent.none, BGStyle.Logo, GetOptions(MinRowHeight, MinRowHeight));
                                GUILayout.Space(2);
                                // A new style is built on each call, so the title always uses 13
                                // pt bold white text.
                                var titleStyle = new GUIStyle
                                {
                                    fontSize = 13,
                                    fontStyle = FontStyle.Bold,
                                    alignment = TextAnchor.MiddleLeft,
                                    normal = {textColor = Color.white}
                                };
                                EditorGUILayout.LabelField(titleName, titleStyle, GUILayout.Height(MinRowHeight));
                            },
                            GUILayout.Height(MinRowHeight)
                        );
                    }

                    Vertical(BGStyle.Pane, action);
                }
            );
        }

        /// <summary>Executes action for each asset of a given type. Returns the number of assets found</summary>
        public static int ForEachAssetOfType(Type type, Action<UnityEngine.Object> action)
        {
            // The "t:" prefix makes FindAssets search by type name.
            var guids = AssetDatabase.FindAssets("t:" + type.FullName);
            if (guids == null || guids.Length == 0) return 0;
            var count = 0;
            foreach (var guid in guids)
            {
                var path = AssetDatabase.GUIDToAssetPath(guid);
                // GUIDs that resolve to no path or no loadable asset are skipped and not counted.
                if (string.IsNullOrEmpty(path)) continue;
                var asset = AssetDatabase.LoadAssetAtPath(path, type);
                if (asset == null) continue;
                count++;
                action(asset);
            }

            return count;
        }

        /// <summary>Shows a selectable log text with rich text support</summary>
        public static void Log(string log)
        {
            var style = new GUIStyle {richText = true, clipping = TextClipping.Overflow, stretchHeight = true};
            if (BGStyle.GuiSkin == BGGuiSkin.Dark) style.normal.textColor = new Color(0.77f, 0.77f, 0.77f, 1f);
            Vertical
            (
                BGStyle.Pane,
                () =>
                {
                    // The size of the full text sets the minimum width and height, so the label is
                    // never clipped below the size of its text.
                    var size = style.CalcSize(new GUIContent(log));
                    EditorGUILayout.SelectableLabel(log, style, GUILayout.ExpandHeight(true), GUILayout.MinWidth(size.x), GUILayout.MinHeight(size.y));
                },
                GUILayout.ExpandHeight(true)
            );
        }

        /// <summary>Help box, which uses the library help box colors</summary>
        public static void HelpBox(string message, MessageType info = MessageType.Info)
        {
            var style = EditorStyles.helpBox;
            var textColorWas = style.normal.textColor;
            var backgroundWas = style.normal.background;
            // EditorStyles.helpBox is shared by all editors, so its colors are swapped only for
            // this call and restored in finally.
            try
            {
                style.normal.textColor = BGStyle.Editor_HelpBox.normal.textColor;
                style.normal.background = BGStyle.Editor_HelpBox.normal.background;
                EditorGUILayout.HelpBox(message, info);
            }
            finally
            {
                style.normal.textColor = textColorWas;
                style.normal.background = backgroundWas;
            }
        }

        /// <summary>Creates a 1x1 texture with a given color if it was not created yet</summary>
        public static Texture GetTexture(ref Texture texture, Color color)
        {
            // Cached in the caller's field, and a destroyed texture compares equal to null, so it
            // is rebuilt.
            if (texture != null) return texture;
            texture = Texture1X1(color);
            return texture;
        }

        /// <summary>Floating effect with a message</summary>
        public class EditorFloatingEffect
        {
            private const float Duration = 0.3f;
            private const float FlySpeed = -20f;

            /// <summary>Fires on finish</summary>
            public event Action OnFinish;
            
            /// <summary>effect message</summary>
            public string Message { set => message = value; }
            
            /// <summary>Is active now?</summary>
            public bool Active => start >= 0;
            
            /// <summary>How much seconds passed</summary>
            public float Elapsed => Time.realtimeSinceStartup - start;
            
            /// <summary>Editor window to operate with</summary>
            public EditorWindow Window {
                get => window;
                set => window = value;
            }
            
            /// <summary>
            /// -1 marks the effect as inactive, and any value of 0 or more is the start time in
            /// realtimeSinceStartup seconds.
            /// </summary>
            private float start = -1f;

            private readonly float duration;
            private EditorWindow window;
            private Vector2 position;
            private string message;
            /// <summary>Error flag</summary>
            public bool Error;
            private static Texture2D _bgTexture;
            private static Texture2D BgTexture => BGEditorUtility.Texture1X1(ref _bgTexture,  () => new Color(0.35f, 0.73f, 0.82f));

            /// <summary>
            /// window: editor window to operate with<br/>
            /// message: effect message<br/>
            /// duration: operation duration in seconds<br/>
            /// </summary>
            public EditorFloatingEffect(EditorWindow window, string message, float duration = Duration)
            {
                // Duration defaults to 0.3 s, and the message can be replaced later through
                // Message.
                this.window = window;
                this.message = message;
                this.duration = duration;
            }

            /// <summary>Starts effect at given screen position</summary>
            public void Start(Vector2 position)
            {
                this.position = position;
                start = Time.realtimeSinceStartup;
            }

            /// <summary>Consumes float effect</summary>
            public bool Process()
            {
                if (start < 0) return false;

                // Expiry resets start to -1, so OnFinish fires once and Active turns false. Until
                // Start is called again, Process only returns false.
                if (duration + start < Time.realtimeSinceStartup)
                {
                    start = -1;
                    OnFinish?.Invoke();
                    return false;
                }

                Vector2 pos;
                if (Error)
                {
                    // Error effect: a horizontal shake with an amplitude of 20 px and a phase of
                    // Elapsed * 10 radians.
                    pos = new Vector2(position.x - FlySpeed * Mathf.Sin(Elapsed * 10), position.y);
                }
                else
                {
                    // Normal effect: drifts 20 px up, since GUI y grows downward. Example:
                    // duration 0.3 s and elapsed 0.15 s gives y - 10.
                    pos = new Vector2(position.x, Mathf.Lerp(position.y, position.y + FlySpeed, Elapsed / duration));
                }

                var style = BGStyle.Pane;
                if (Error)
                {
                    style = new GUIStyle(style)
                    {
                        fontStyle = FontStyle.Bold,
                        normal =
                        {
                            textColor = Color.white,
                            background = BgTexture
                        }
                    };
                }

                var size = style.CalcSize(new GUIContent(message));
                GUI.Box(new Rect(pos, new Vector2(size.x, size.y)), message, style);
                // Repainting on every call keeps the animation moving, so Process must be called
                // from each OnGUI while Active.
                window.Repaint();
                return true;
            }
        }

        /// <summary>Easy to use ResetKeyboardControl and ResetHotControl</summary>
        public class ResetControl
        {
            private bool reset;
            /// <summary>Executes reset if request has been received </summary>
            public void OnGui()
            {
                // The reset is deferred to the next OnGui call and happens once per request.
                if (!reset) return;
                reset = false;
                BGEditorUtility.ResetKeyboardControl();
                BGEditorUtility.ResetHotControl();
            }
            
            /// <summary>Asks a control to reset on the next gui</summary>
            public void RequestReset()
            {
                reset = true;    
            }
        }
        
        /// <summary>Resets keyboard focus</summary>
        public static void ResetKeyboardControl()
        {
            GUIUtility.keyboardControl = 0;
            GUI.FocusControl("");
        }
        
        /// <summary>Remove button meaning you want to delete an entity. Uses background to adjust to the color theme</summary>
        public static bool RemoveButton(BGFieldViewContext fieldContext)
        {
            // The button draws only the background. Its icon is painted over the same rect on
            // Repaint, when GetLastRect holds real coordinates.
            var result = GUILayout.Button("",fieldContext.Last?BGStyle.ButtonBackground:BGStyle.ButtonBackgroundLB, fieldContext.Options);
            //Draw icon above the rect
            if (EventIsRepaint)
            {
                var rect = GUILayoutUtility.GetLastRect();
                // A 10x10 icon offset 6 px right and 4 px down inside the button rect.
                GUI.DrawTexture(new Rect(rect.x + 6, rect.y + 4, 10, 10), BGBinaryResources.BGRemoveIcon.Texture);
            }
            return result;
        }

        /// <summary>Button with preview</summary>
        public static void ButtonWithPreview(BGFieldViewContext fieldContext, out Rect buttonRect, Action button, Action<Rect> showValue)
        {
            // The preview is a square with a side of min(Height, Width - 16), and the button gets
            // the rest. Example: Width 100 and Height 22 give a 22 px preview and a 78 px button.
            // Width 30 gives a 14 px preview and a 16 px button.
            var width = fieldContext.Height>fieldContext.Width-16? fieldContext.Width-16 : fieldContext.Height;
            //button
            fieldContext.WithWidthHeight(fieldContext.Width-width, fieldContext.Height, button);
            buttonRect = GUILayoutUtility.GetLastRect();
            
            var rect = GUILayoutUtility.GetRect(width, width, GetOptions(width, width));
            //image 
            showValue(rect);
        }
        
        /// <summary>Button with preview, that has min size 'MinColumnWidth + BGUtil.MinRowHeight + BGUtil.MinRowHeight'</summary>
        public static void ButtonWithPreviewAndChoser(BGFieldViewContext fieldContext, out Rect buttonRect, Action button, Action<Rect> showValue, Action additionalGui)
        {
            // Below 16 + 22 + 22 = 60 px there is no room for the chooser, so the plain variant is
            // used.
            if (fieldContext.Width < MinColumnWidth + MinRowHeight + MinRowHeight)
            {
                ButtonWithPreview(fieldContext, out buttonRect, button, showValue);
                return;
            }
            // As above, with a further MinRowHeight reserved. Example: Width 100 and Height 22
            // give a 22 px preview and a 56 px button, leaving 22 px.
            var width = fieldContext.Height>fieldContext.Width-16-MinRowHeight? fieldContext.Width-16-MinRowHeight : fieldContext.Height;
            
            //button
            fieldContext.WithWidthHeight(fieldContext.Width-width-MinRowHeight, fieldContext.Height, button);
            //chooser
            additionalGui();
            // Read after additionalGui, so this is the last rect drawn by additionalGui.
            buttonRect = GUILayoutUtility.GetLastRect();
            
            var rect = GUILayoutUtility.GetRect(width, width, GetOptions(width, width));
            //image 
            showValue(rect);
        }
        
        
        /// <summary>Adds padding around rect</summary>
        public static Rect AddPadding(Rect rect, int padding = 1)
        {
            // Padding applies on every side. Example: padding 1 turns (0, 0, 10, 10) into (1, 1,
            // 8, 8), and a padding over half the size gives a negative width or height.
            var doublePadding = padding + padding;
            return new Rect(rect.x + padding, rect.y + padding, rect.width - doublePadding, rect.height - doublePadding);
        }
        
        /// <summary>Searches unity serialized property by its path. Returns null if not found</summary>
        public static SerializedProperty FindProperty(UnityEngine.Object obj, params string[] path)
        {
            // A null object, a null path or an empty path returns null without creating a
            // SerializedObject.
            if (obj == null || path == null || path.Length == 0) return null;

            var so = new SerializedObject(obj);
            var result = so.FindProperty(path[0]);

            var index = 1;
            // Each name is looked up relative to the previous property. Any missing step yields
            // null, and a null result propagates to the return value.
            while (result != null && index < path.Length)
            {
                result = result.FindPropertyRelative(path[index++]);
            }

            return index != path.Length ? null : result;
        }
        
        /// <summary>If a given condition is true - shows a dialog with an error and closes gui</summary>
        public static void ExitIf(bool condition, string message, params object[] parameters)
        {
            if (!condition) return;
            // Exit never returns, because ExitGui throws after the dialog closes.
            Exit(message, parameters);
        }
        
        /// <summary>Shows a dialog with an error and closes gui</summary>
        public static void Exit(string message, params object[] parameters)
        {
            EditorUtility.DisplayDialog(BGMessages.Error, BGUtil.Format(message, parameters), BGMessages.Ok);
            ExitGui();
        }
        
        /// <summary>If a given condition is true - shows a dialog with an info message and closes gui</summary>
        public static void ExitOkIf(bool condition, string message, params object[] parameters)
        {
            if (!condition) return;
            ExitOk(message, parameters);
        }
        
        /// <summary>Shows a dialog with an info message and closes gui</summary>
        public static void ExitOk(string message, params object[] parameters)
        {
            EditorUtility.DisplayDialog(BGMessages.Info, BGUtil.Format(message, parameters), BGMessages.Ok);
            ExitGui();
        }
        
        /// <summary>If a given condition is true - shows a dialog with an info message and returns true, otherwise returns false</summary>
        public static bool ShowInfo(bool condition, string message, params object[] parameters)
        {
            if (!condition) return false;
            ShowInfo(message, parameters);
            return true;
        }
        
        /// <summary>Shows a dialog with an info message</summary>
        public static void ShowInfo(string message, params object[] parameters) => EditorUtility.DisplayDialog(BGMessages.Info, BGUtil.Format(message, parameters), BGMessages.Ok);

        /// <summary>Int to Filter mode</summary>
        public static FilterMode ProperFilterMode(int intFilterMode)
        {
            // Only 0 to 2 map directly to FilterMode values. Anything else becomes Bilinear.
            if (intFilterMode < 0 || intFilterMode > 2) return FilterMode.Bilinear;
            return (FilterMode) intFilterMode;
        }

        ///<summary>Checks if asset with a given path 'assetPath' is registered in an asset database -> give it a proper 'instance id'</summary>
        public static void AssignDatabaseInstanceId(string assetPath)
        {
            var databaseAsset = AssetDatabase.LoadAssetAtPath<UnityEngine.Object>(assetPath);
            // Nothing happens when no asset loads from assetPath.
            if (databaseAsset != null) BGDefaultRepoAssetIdUtil.SetId(databaseAsset);
        }

        /// <summary>Fit rect with a given width and height</summary>
        public static Rect Fit(Rect rect, Vector2 vector2)
        {
            // A zero width or height in the target size leaves the rect unchanged.
            if (vector2.x == 0 || vector2.y == 0) return rect;
            var smallerWidth = rect.width < vector2.x;
            var smallerHeight = rect.height < vector2.y;
            if (smallerWidth)
            {
                if (smallerHeight) return rect;

                var ratio1 = rect.width / vector2.x;
                {
                    return new Rect(rect.x, rect.y + (rect.height - rect.height * ratio1) * 0.5f, rect.width, rect.height * ratio1);
                }
            }

            if (smallerHeight)
            {
                var ratio = rect.height / vector2.y;
                {
                    return new Rect(rect.x + (rect.width - rect.width * ratio) * 0.5f, rect.y, rect.width * ratio, rect.height);
                }
            }

            // When the target fits in both dimensions it is centered at its own size. Example:
            // rect (0, 0, 100, 80) and size (40, 20) give (30, 30, 40, 20).
            var dx = rect.width - vector2.x;
            var dy = rect.height - vector2.y;
            return new Rect(rect.x + dx * 0.5f, rect.y + dy * 0.5f, rect.width - dx, rect.height - dy);
        }
        
        /// <summary>Displays a control with a label</summary>
        public static void WithLabel(string label, Action action)
        {
            Horizontal
            (
                () =>
                {
                    // The label width matches EditorGUIUtility.labelWidth, so the control lines up
                    // with standard labeled fields.
                    GUILayout.Label(label, BGStyle.Editor_label, GUILayout.Width(EditorGUIUtility.labelWidth));
                    action();
                }
            );
        }

        /// <summary>Show an editor window at given position</summary>
        public static void ShowWindowWithPosition(EditorWindow window, string key, float width, float height)
        {
            var size = new Vector2(width, height);
            var savePosition = BGEditorPrefs.SavePopupPosition;
            // The default of -1000001 marks "nothing saved". Any x below -1000000 is treated that
            // way, and the window drops down at the mouse instead.
            var savedPosition = savePosition ? BGEditorPrefs.GetVector2(key, new Vector2(-1000001f, -1000001f)) : Vector2.zero;
            if (!savePosition || savedPosition.x < -1000000f)
                window.ShowAsDropDown(new Rect(GUIUtility.GUIToScreenPoint(UnityEngine.Event.current.mousePosition), new Vector2(2, 2)), size);
            else
            {
                // Position is set both before and after ShowAsDropDown, so the saved position is
                // the one in effect once the call returns.
                window.position = new Rect(savedPosition, size);
                window.ShowAsDropDown(new Rect(savedPosition.x, savedPosition.y, 2, 2), size);
                window.position = new Rect(savedPosition, size);
            }
        }
        
        
        
        
        /// <summary>If needed, save an editor window position</summary>
        public static void SaveWindowPosition(EditorWindow window, string key)
        {
            if (!BGEditorPrefs.SavePopupPosition) return;
            // Only the top-left corner is saved. The size comes from ShowWindowWithPosition's
            // arguments.
            BGEditorPrefs.SetVector2(key, window.position.position);
        }

        /// <summary>Generates a button text to display 'menu items'</summary>
        public static string GetButtonText<T>(List<T> list, Func<T, string> getItemText)
        {
            if (BGUtil.IsEmpty(list)) return BGMessages.MenuEmptyName;
            // Example: three items give "{3 Selected} a, b, c". At most ten names are listed, and
            // empty names show as "Unnamed".
            var sb = new StringBuilder("{" + list.Count + " Selected} ");
            var maxLines = 10;
            int index;
            for (index = 0; index < list.Count && index < maxLines; index++)
            {
                if (index != 0) sb.Append(", ");
                var target = list[index];
                var text = getItemText(target);
                if (string.IsNullOrEmpty(text)) text = "Unnamed";
                sb.Append(text);
            }

            // "..." is appended once the loop reaches the ten-item limit.
            if (index >= maxLines) sb.Append("...");
            return sb.ToString();
        }

        /// <summary> Gets all menu items, which have 'T' as base class </summary>
        public static List<T> GetMenuItems<T, TK>() where T : BGMenuItemI<TK>
        {
            var result = new List<T>();
            var types = BGUtil.GetAllImplementations(typeof(T));
            if (BGUtil.IsEmpty(types)) return result;
            foreach (var type in types)
            {
                try
                {
                    // Every menu item type needs a public parameterless constructor.
                    var instance = (T) Activator.CreateInstance(type);
                    result.Add(instance);
                }
                catch (Exception e)
                {
                    Debug.Log(BGMessages.ErrorCantCreateMethodInstance + type.FullName + BGMessages.ErrorReview);
                    Debug.LogException(e);
                    // Rethrown after logging, so one failing type aborts the whole list.
                    throw;
                }
            }

            return result;
        }

        /// <summary> Populates the menu with BGMenuItem::Run::WhereTo.Menu menu items</summary>
        public static void AddMenuItems<T, TK>(GenericMenu menu, bool addSeparator, TK target) where T : BGMenuItemI<TK> =>
            AddMenuItems(menu, addSeparator,GetMenuItems<T, TK>(), target);

        
        
        /// <summary>Search string <b>'filterValue'</b> with a default clear button</summary>
        public static void SimpleFilter(ref string filterValue, int minValue = 0)
        {
            // A 40 px label, then the field. A null filter is shown as an empty field.
            GUILayout.Label(FilterLabel, BGStyle.Editor_label, GUILayout.Width(40));
            //filter field
            if (minValue == 0) filterValue = GUILayout.TextField(filterValue ?? "", BGStyle.Editor_textField);
            else filterValue = GUILayout.TextField(filterValue ?? "", BGStyle.Editor_textField, GUILayout.MinWidth(minValue));

            //clear filter button
            using (BGUsingEditor.DisableGUI(string.IsNullOrEmpty(filterValue)))
                if (GUILayout.Button(ClearFilter, string.IsNullOrEmpty(filterValue) ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive, OptionsMinRect))
                    filterValue = null;
        }
        
        /// <summary>For all keys and indexes mark them as dirty and then fire AnyChange in a respective repository</summary>
        public static void FireAnyChangeAndMarkDirtyKeysAndIndexes(BGRepo repo)
        {
            // Keys and indexes are marked dirty before the event, so handlers of AnyChange see
            // them as dirty.
            repo.ForEachMeta
            (
                meta =>
                {
                    meta.ForEachKey(k => k.MarkDirty());
                    meta.ForEachIndex(index => index.MarkDirty());
                }
            );
            repo.Events.FireAnyChange();
        }

        /// <summary>String aware comparison for a path</summary>
        public static bool StringsEqual(string value1, string value2)
        {
            //if values are ORDINAL equal - return true
            if (string.Equals(value1, value2)) return true;
            //if value1 is null && value2 is "" - equals
            if (value1 == null && value2 == "") return true;
            //if value1 is "" && value2 is null - equals
            if (value1 == "" && value2 == null) return true;
            //otherwise - not equals 
            return false;
        }


        /// <summary>Returns a generic menu with runtime types filtered</summary>
        public static GenericMenu GetRuntimeTypesMenu(Func<Type, bool> filter, Func<Type, bool> isSelected, Action<Type> onSelect)
        {
            var types = GetRuntimeTypes(filter);
            var views = new List<Tuple<string, Type>>();
            foreach (var type in types)
            {
                var fullName = type.FullName;
                if (string.IsNullOrEmpty(fullName)) continue;
                var typeStr = fullName;
                // Dots become menu separators, so namespaces appear as GenericMenu submenus. Types
                // with no namespace go under the default runtime prefix.
                if (typeStr.IndexOf('.') == -1) typeStr = BGConsts.DefaultNameSpaceRuntime + typeStr;
                else typeStr = typeStr.Replace('.', '/');

                typeStr = typeStr.Replace(BGNames.RuntimeSuffixDot, BGConsts.RuntimeSuffixDotSlash);
                
                views.Add(new Tuple<string, Type>(typeStr, type));
            }

            // Ordinal sorting puts uppercase names before lowercase ones.
            views.Sort((t, t1) => string.Compare(t.Item1, t1.Item1, StringComparison.Ordinal));

            var menu = new GenericMenu();
            foreach (var view in views)
            {
                //local copy will be captured by lambda
                menu.AddItem(new GUIContent(view.Item1), isSelected(view.Item2),() => onSelect(view.Item2));
            }

            return menu;
        }

        
        /// <summary>
        /// <para>Gets all types that represent runtime code and match a definition of work.</para>
        /// <para>Basically we skip all system assemblies, dynamic, unity internal</para>
        /// </summary>
        public static List<Type> GetRuntimeTypes(Func<Type, bool> filter)
        {
            // Candidate assemblies are those compiled into the player (without tests) plus loaded
            // assemblies matching the library or game prefixes.
            var eligibleAssemblies = new HashSet<string>();

            //Get all custom assemblies
            var assemblies = CompilationPipeline.GetAssemblies(AssembliesType.PlayerWithoutTestAssemblies);
            foreach (var assembly in assemblies)
            {
                var name = assembly.name;
                if (name != null)eligibleAssemblies.Add(name);
            }

            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies and names containing the runtime suffix are excluded from the
                // loaded set.
                if (assembly.IsDynamic) continue;
                var assemblyName = assembly.GetName().Name;
                if (assemblyName.IndexOf(BGConsts.RuntimeSuffixDot, StringComparison.Ordinal) != -1) continue;
                if (!(assemblyName.StartsWith(BGConsts.BGNamePrefix,StringComparison.Ordinal)|| assemblyName.StartsWith(BGNames.GameAssemblyPrefix,StringComparison.Ordinal))) continue;
                eligibleAssemblies.Add(assemblyName);
            }

            bool Filter(Type type)
            {
                var assemblyName = type.Assembly.FullName;
                var index = assemblyName.IndexOf(',');
                if (index > 0) assemblyName = assemblyName.Substring(0, index);
                return eligibleAssemblies.Contains(assemblyName) && filter(type);
            }

            return BGUtil.GetTypes(Filter);
        }

        /// <summary> As of moment it's used for validation of the generic type of the manager and validator</summary>
        public static Type GetGenericType(Type targetType, Type genericInterfaceType, int index = 0)
        {
            var interfaces = targetType.GetInterfaces();
            foreach (var type in interfaces)
            {
                // Only the first implemented interface built from genericInterfaceType counts. The
                // index must be a valid generic argument position.
                if (!type.IsGenericType || type.GetGenericTypeDefinition() != genericInterfaceType) continue;
                return type.GetGenericArguments()[index];
            }

            // Null means targetType does not implement genericInterfaceType.
            return null;
        }

        /// <summary> Gets first element of type 'validatorType', for which 'key' is an instance or inherits Key </summary>
        public static Type Find(List<Tuple<Type,Type>> type2Validator, Type key) => type2Validator.Where(t => t.Item1.IsAssignableFrom(key)).Select(t => t.Item2).FirstOrDefault();

        /// <summary>Tip to a user that it's not a good idea to fiddle in the runtime, because if fiddles, nothing will be saved after Play mode finishes</summary>
        public static bool EnterPlayModeBlock()
        {
            // True only while the editor is switching into play mode but not yet playing. The
            // notice is drawn only then.
            if (EditorApplication.isPlaying || !EditorApplication.isPlayingOrWillChangePlaymode) return false;
            
            Vertical
            (
                () => UniformStyle(() => GUILayout.Label(BGMessages.EditorCantChangeInPlayMode, new GUIStyle(BGStyle.Editor_label) {fontSize = 14})),
                GUILayout.Height(EditorGUIUtility.singleLineHeight)
            );
            return true;
        }
    }
}
