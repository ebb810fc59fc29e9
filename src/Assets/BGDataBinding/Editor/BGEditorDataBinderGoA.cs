/*
 * Shared base for data binder inspectors: it caches the target binder and owns the source-method
 * button group. It also provides undoable helpers for editing serialized properties, plus common
 * widgets for ignoring errors, the manual-source warning and the bind, reverse-bind and save
 * buttons. Subclass setup is deferred: the first OnInspectorGUI call after enabling runs
 * OnEnableInternal once, and OnDisable clears the flag so it runs again on the next enable.
 * Subclasses customise binding through the BeforeBind and BeforeReverseBind hooks, which run just
 * before the binder's Bind and ReverseBind.
 */
using System;
using BansheeGz.BGDatabase.Editor.Bindings;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    //base editor class for binder short
    public abstract class BGEditorDataBinderGoA : UnityEditor.Editor
    {
        protected BGDataBinderGoA dataBinderGo;
        /// <summary>
        /// True once OnEnableInternal has run for the current enable cycle.
        /// </summary>
        private bool _initialized;
        protected abstract void OnEnableInternal();

        public void OnEnable()
        {
            dataBinderGo = (BGDataBinderGoA) target;
            // The clicked button's index is written as enumValueIndex, while the initial selection
            // is the enum cast to int, so the three labels must follow SourceMethodEnum's
            // declaration order with values 0, 1 and 2.
            _sourceButtonGroup = new BGButtonGroup(new GUIContent(loc.Binder_Source), 50,
                new[]
                {
                    new GUIContent(loc.Binder_Resources, loc.Binder_Resources_Help),
                    new GUIContent(loc.Binder_Database, loc.Binder_Database_Help),
                    new GUIContent(loc.Binder_Manual, loc.Binder_Manual_Help)
                },
                new[] {60, 60, 60},
                () =>
                {
                    Change(serializedObject, "SourceMethod", prop => prop.enumValueIndex = _sourceButtonGroup.Current);
                    // Ends the current GUI event so nothing else is drawn in this pass after the
                    // source method changes.
                    GUIUtility.ExitGUI();
                })
            {Current = (int) dataBinderGo.SourceMethod};
        }

        private BGButtonGroup _sourceButtonGroup;

        public override void OnInspectorGUI()
        {
            // Subclasses call this first; after the first call in an enable cycle it does nothing.
            if (_initialized) return;

            _initialized = true;
            OnEnableInternal();
        }


        /// <summary>
        /// Records one undo step for the target, resolves each name to a property in the same
        /// order, lets the action edit them together, then applies all edits at once.
        /// </summary>
        public static void Change(SerializedObject serializedObject, string[] names,
            Action<SerializedProperty[]> action)
        {
            Undo.RecordObject(serializedObject.targetObject, loc.Binder_UndoEdit);

            var props = new SerializedProperty[names.Length];
            for (var i = 0; i < names.Length; i++) props[i] = serializedObject.FindProperty(names[i]);

            action(props);
            serializedObject.ApplyModifiedProperties();
        }

        public static void Change(SerializedObject serializedObject, string name, Action<SerializedProperty> action,
            bool nested = false)
        {
            // With nested set, neither undo nor apply happens here, so the call can run inside an
            // outer Change that records and applies once.
            if (!nested) Undo.RecordObject(serializedObject.targetObject, loc.Binder_UndoEdit);

            var prop = serializedObject.FindProperty(name);

            action(prop);

            if (!nested) serializedObject.ApplyModifiedProperties();
        }

        /// <summary>
        /// Records the property's owning object before running the action and applies afterwards,
        /// so edits the action makes through the property are undoable.
        /// </summary>
        public static void Change(SerializedProperty property, Action action)
        {
            Undo.RecordObject(property.serializedObject.targetObject, loc.Binder_UndoEdit);
            action();
            property.serializedObject.ApplyModifiedProperties();
        }


        protected void SourceMethod(bool showManualWarning = true)
        {
            _sourceButtonGroup.Gui();
            if (showManualWarning) ShowSourceManualWarning();
        }

        protected static void BindIfRuntime(BGDataBinderGoA binder)
        {
            // Binding from here happens only in play mode and only for a binder without an error.
            if (!Application.isPlaying) return;
            if (binder.Error != null) return;

            binder.Bind();
        }

        protected void ShowSourceManualWarning()
        {
            if (dataBinderGo.SourceMethod == BGDataBinderGoA.SourceMethodEnum.Manual)
                BGEditorUtility.HelpBox(loc.Binder_Manual_Warning, MessageType.Warning);
        }

        protected void IgnoreErrors()
        {
            BGEditorUtility.EditorToggle(new GUIContent(loc.Binder_IgnoreErrors, loc.Binder_IgnoreErrors_Help),
                dataBinderGo.IgnoreErrors, b =>
                {
                    Change(serializedObject, "IgnoreErrors", prop => prop.boolValue = b);
                    GUIUtility.ExitGUI();
                });
        }

        protected void BindButtons()
        {
            // The whole button row is disabled while the binder reports an error.
            using (BGUsingEditor.DisableGUI(dataBinderGo.Error != null))
            {
                BGEditorUtility.Horizontal(() =>
                {
                    if (BGEditorUtility.Button(loc.Binder_Bind))
                    {
                        // The hook runs before Bind so subclasses can record undo state first;
                        // SetDirty and RepaintAll then mark the binder changed and redraw scene
                        // views.
                        BeforeBind();
                        dataBinderGo.Bind();
                        EditorUtility.SetDirty(dataBinderGo);
                        SceneView.RepaintAll();
                    }

                    // Reverse bind is additionally disabled unless the binder supports it.
                    using (BGUsingEditor.DisableGUI(!dataBinderGo.SupportReverseBinding))
                        if (BGEditorUtility.Button(loc.Binder_ReverseBind))
                        {
                            BeforeReverseBind();
                            dataBinderGo.ReverseBind();
                        }

                    if (BGEditorUtility.Button(loc.Binder_Save))
                        BGEditorEntityGoDefault.Save();
                });
            }
        }

        /// <summary>
        /// Empty by default; subclasses record undo for whatever Bind will modify.
        /// </summary>
        protected virtual void BeforeBind()
        {
        }

        protected virtual void BeforeReverseBind()
        {
        }

        public void PropertyField(string name)
        {
            EditorGUILayout.PropertyField(Find(name));
        }

        public SerializedProperty Find(string name)
        {
            return serializedObject.FindProperty(name);
        }

        //cleanup
        protected virtual void OnDisable()
        {
            // Makes OnEnableInternal run again the next time this editor is enabled and drawn.
            _initialized = false;
        }
    }
}
