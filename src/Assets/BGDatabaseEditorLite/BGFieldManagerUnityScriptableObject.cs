/*
 * Manages ScriptableObject asset fields, adding an optional required type to the generic asset
 * manager. CanBeAssigned checks objects against that type, and cells holding rejected values get
 * invalid styles. OnConfigEdit edits the type and subclass flag of an existing field. AddHandlerP
 * collects the same settings before a field is created. Both paths share EditTypeGui for text and
 * menu entry and CheckType for validation.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerUnityScriptableObject : BGFieldManagerUnityAssetA<ScriptableObject>
    {
        /// <summary>
        /// _displayString belongs to the field held in _field and is reloaded only when a different
        /// field is edited.
        /// </summary>
        private string _displayString;
        private BGFieldUnityScriptableObject _field;

        public override string SupportedFileFormats => "json";

        protected override void ShowValue(Rect rect, ScriptableObject value) => GUI.DrawTexture(rect, AssetPreview.GetMiniThumbnail(value));
        protected override string CanBeAssigned(BGFieldUnityAssetA<ScriptableObject> assetField, Object o)
        {
            var field = (BGFieldUnityScriptableObject)assetField;

            var type = field.ScriptableObjectType;

            // With no required type, any object is accepted.
            if (type == null) return null;

            if (type == o.GetType()) return null;

            // Example: the required type is Base and the object is Derived. If subclasses are
            // allowed, null (accepted) is returned. If not, the message names Base as the only
            // type accepted.
            return field.AllowSubclasses ? o.GetType().IsSubclassOf(type) ? null : $"{what.TODOTLuseexError}{type.FullName}{what.TODOReallytempTsNotParent}" : $"{what.TODOTLuseexError}{type.FullName}{what.TODOReallytempOnlyType}";
        }

        /// <summary>
        /// A value the field rejects gets an invalid style, and the LB variant is used when the
        /// cell is not the last one.
        /// </summary>
        protected override GUIStyle GetButtonStyle(ScriptableObject value, BGFieldUnityAssetA<ScriptableObject> assetField, BGFieldViewContext fieldContext) => !((BGFieldUnityScriptableObject)assetField).CanBeAssigned(value) ? !fieldContext.Last ? BGStyle.CellButtonInvalidLB : BGStyle.CellButtonInvalid : base.GetButtonStyle(value, assetField, fieldContext);

        private readonly BGEditorUtility.ResetControl _resetType = new BGEditorUtility.ResetControl();
        protected override void OnConfigEdit(BGFieldUnityAssetA<ScriptableObject> typed)
        {
            var specificTyped = (BGFieldUnityScriptableObject)(typed);
            // The text is reloaded only when the edited field changes, so typing is not
            // overwritten on every GUI pass.
            if (_field != specificTyped)
            {
                _field = specificTyped;
                _displayString = _field.ScriptableObjectType == null ? what.Null : _field.ScriptableObjectType.FullName;
            }

            _resetType.OnGui();

            //type name
            EditorGUILayout.LabelField(new GUIContent(what.TODOScriptableObjectType, what.TODOMeTheCompleteAssetsTClass), new GUIContent(specificTyped.ScriptableObjectType != null ? specificTyped.ScriptableObjectType.FullName : BGLocalizationManager.ClassnameOptional));

            //assign
            BGEditorUtility.Horizontal(() =>
            {
                EditTypeGui(_resetType, _displayString, value => _displayString = value);
                if (!BGEditorUtility.Button(what.TODOAssign, 50)) return;
                if (string.IsNullOrEmpty(_displayString)) specificTyped.ScriptableObjectType = null;
                else
                {
                    var type = BGUtil.GetType(_displayString);
                    // If the check fails, the lambda returns before ExitOk and the field's type is
                    // left unchanged.
                    if (!BGEditorUtility.CatchException(() => CheckType(type, _displayString))) specificTyped.ScriptableObjectType = type;
                    else return;
                }

                BGEditorUtility.ExitOk(what.TODOChanges);
            });

            specificTyped.AllowSubclasses = EditorGUILayout.Toggle(new GUIContent(what.TODOlowerself, what.TODOAllow), specificTyped.AllowSubclasses, BGStyle.Editor_Toggle);
        }

        public override AddHandler GetAddHandler() => new AddHandlerP();

        /// <summary>
        /// Hides the base nested type so that GetAddHandler returns this version with type
        /// settings.
        /// </summary>
        private new class AddHandlerP : BGFieldManagerUnityAssetA<ScriptableObject>.AddHandlerP
        {
            private string _displayString;
            private bool _allowSubclasses;
            /// <summary>
            /// The base defaults are reset first, then the type text is cleared; the subclass flag
            /// keeps its last value.
            /// </summary>
            protected override void DefaultSettings()
            {
                base.DefaultSettings();
                _displayString = null;
            }

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                base.OnGui(meta, fieldType);
                _resetType.OnGui();

                using (BGUsingEditor.LabelWidth(130))
                {
                    //type name
                    BGEditorUtility.Horizontal(TypeGui);

                    using (BGUsingEditor.DisableGUI(string.IsNullOrEmpty(_displayString))) BGEditorUtility.Toggle(what.TODOAllowSubclasses, _allowSubclasses, value => _allowSubclasses = value);
                }
            }

            /// <summary>
            /// Runs before the field is created; an invalid type name throws and stops the add.
            /// </summary>
            protected override void PreAdd()
            {
                if (string.IsNullOrEmpty(_displayString)) return;
                CheckType(BGUtil.GetType(_displayString), _displayString);
            }

            protected override void PostCreate(BGAssetLoaderA.WithLoaderI field)
            {
                if (string.IsNullOrEmpty(_displayString)) return;

                var f = (BGFieldUnityScriptableObject)field;
                f.ScriptableObjectType = BGUtil.GetType(_displayString);
                f.AllowSubclasses = _allowSubclasses;
            }

            private readonly BGEditorUtility.ResetControl _resetType = new BGEditorUtility.ResetControl();

            private void TypeGui() => EditTypeGui(_resetType, _displayString, value => _displayString = value);
        }

        internal static void EditTypeGui(BGEditorUtility.ResetControl resetType, string displayString, Action<string> setDisplayString)
        {
            using (BGUsingEditor.LabelWidth(130))
                BGEditorUtility.TextField(new GUIContent(what.TODOType, what.TODOTLenterAScriptableObjectTClass), displayString, setDisplayString);

            if (!BGEditorUtility.Button(what.TODOChoose, 60)) return;
            // The menu lists only non-abstract classes assignable to ScriptableObject and checks
            // the entry whose full name matches the current text. Picking one sets the text and
            // requests a reset on resetType.
            BGEditorUtility.GetRuntimeTypesMenu(type => type.IsClass && !type.IsAbstract && typeof(ScriptableObject).IsAssignableFrom(type), type => displayString == type.FullName, type =>
            {
                setDisplayString(type.FullName);
                resetType?.RequestReset();
            }).ShowAsContext();
        }

        /// <summary>
        /// IsSubclassOf excludes the base class itself, so "UnityEngine.ScriptableObject" resolves
        /// to a type but fails the second check.
        /// </summary>
        private static void CheckType(Type type, string displayString)
        {
            if (type == null) throw new Exception($"{what.TODOTLcouldnTbeLoadedTheTypeIs}{displayString}{what.ExclamationPoint}");
            if (!type.IsSubclassOf(typeof(ScriptableObject))) throw new Exception($"{what.TODOTLtypeMustBeDescendantFrom}{displayString}{what.Dot}");
        }
    }
}
