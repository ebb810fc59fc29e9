/*
 * Edits a database field that holds a list of Unity objects. Edit draws a cell button that
 * summarizes the stored strings. Clicking it records the edit request and opens a list window.
 * GetEditSettings returns a popup callback that changes the field's asset loader, its required
 * type name and its subclass flag. AddHandlerP keeps the loader, type text and subclass flag
 * across GUI passes. AddField applies them to the new field, saves the loader as the default, then
 * resets the handler for the next add.
 */
using System;
using System.Text;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerUnityObjectList : BGFieldManagerA
    {
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var typed = ((BGFieldUnityObjectList)field);
            // The stored value is read by entity index as a list of strings, not as loaded
            // objects.
            var stringList = typed.GetStoredValue(entity.Index);
            var mayAssign = false;
            var builder = new StringBuilder();
            // A null or empty list shows the null text and leaves mayAssign false, which picks a
            // different button style.
            if (stringList == null || stringList.Count == 0)
            {
                builder.Append(what.Null);
            }
            else
            {
                mayAssign = true;
                builder.Append('[').Append(stringList.Count).Append(what.TODOCapty);
                for (var i = 0; i < 5 && i < stringList.Count; i++)
                {
                    if (i != 0) builder.Append(what.comma);
                    var s = stringList[i];
                    // Blank entries show as the null text, so empty slots stay visible.
                    builder.Append(string.IsNullOrEmpty(s) ? what.Null : s);
                }

                if (stringList.Count > 5)
                {
                    builder.Append(what.TODOEllipsis).Append(stringList.Count - 5).Append(what.TODOLsTenMoreItems);
                }
            }

            var style = BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, mayAssign);

            //value
            if (!GUILayout.Button(builder.ToString(), style, fieldContext.Options)) return;
            BGEditorUtility.ResetKeyboardControl();

            // The entity and field ids go on the context before the window opens, so the context
            // knows which cell asked for the edit.
            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            BGUnityObjectListWindow.Open(typed, entity);
        }


        public override Action<BGField> GetEditSettings() => typed =>
        {
            var field = (BGFieldUnityObjectList) typed;
            var displayString = field.AssetType == null ? what.Null : field.AssetType.FullName;
            BGPopup.Popup(what.TODOEditstart, 500, 200, popup =>
            {
                // Choosing a loader type builds a fresh loader instance, so the old loader's
                // settings are dropped. ExitGUI then ends this GUI pass because the controls below
                // have changed.
                BGFieldManagerUnityAssetA<Object>.EditLoader(field.AssetLoader.GetType(), loaderType =>
                {
                    field.AssetLoader = BGUtil.Create<BGAssetLoaderA>(loaderType);
                    GUIUtility.ExitGUI();
                });
                // The loader's settings are edited by the manager found for its runtime type.
                BGAssetLoaderManagerA.GetManager(field.AssetLoader.GetType()).Edit(field.AssetLoader);

                //string
                displayString ??= field.AssetType == null ? what.Null : field.AssetType.FullName;
                BGEditorUtility.Horizontal(() =>
                {
                    displayString = EditorGUILayout.TextField(new GUIContent(what.TODOType, what.TODOTODOTLsFailBeAssigned), displayString, BGStyle.Editor_textField);
                    if (!BGEditorUtility.Button(what.TODOAssign, 60)) return;
                    // Empty text removes the type requirement.
                    if (string.IsNullOrEmpty(displayString)) field.AssetType = null;
                    else
                    {
                        var type = BGUtil.GetType(displayString);
                        // CatchException is negated here, so the field's type is set only when
                        // CheckType finishes without throwing.
                        if (!BGEditorUtility.CatchException(() => BGFieldManagerUnityObject.CheckType(type, displayString))) field.AssetType = type;
                    }
                    BGEditorUtility.ExitOk(what.TODOChanges);
                });
                field.AllowSubclasses = EditorGUILayout.Toggle(new GUIContent(what.TODOlowerself, what.TODOAllow), field.AllowSubclasses, BGStyle.Editor_Toggle);
            });
        };

        public override AddHandler GetAddHandler() => new AddHandlerP();

        internal class AddHandlerP : AddHandler
        {
            private BGAssetLoaderA _loader;
            private string _displayString;
            private bool _allowSubclasses;

            public AddHandlerP() => Init();

            /// <summary>
            /// Builds the loader from the type and config saved in editor prefs. If creating or
            /// configuring it throws, a resources loader is used instead.
            /// </summary>
            private void Init()
            {
                try
                {
                    _loader = BGUtil.Create<BGAssetLoaderA>(BGEditorPrefs.DefaultAssetLoader);
                    _loader.ConfigFromString(BGEditorPrefs.DefaultAssetLoaderConfig);
                }
                catch
                {
                    _loader = new BGAssetLoaderResources();
                }
                _displayString = null;

            }

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                // Picking a loader type replaces _loader with a new instance of that type.
                BGFieldManagerUnityAssetA<Object>.EditLoader(_loader.GetType(), value => _loader = BGUtil.Create<BGAssetLoaderA>(value));
                BGAssetLoaderManagerA.GetManager(_loader.GetType()).Edit(_loader);

                using (BGUsingEditor.LabelWidth(130))
                {
                    //string
                    BGEditorUtility.TextField(what.TODOType, _displayString, value => _displayString = value);
                    // The subclass toggle is disabled while no type name is entered, because it is
                    // only applied together with a type.
                    using (BGUsingEditor.DisableGUI(string.IsNullOrEmpty(_displayString)))
                        BGEditorUtility.Toggle(what.TODOAllowSubclasses, _allowSubclasses, value => _allowSubclasses = value);
                }
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                // A bad type name throws here, before the field is created, so a failed add leaves
                // no field behind.
                if (!string.IsNullOrEmpty(_displayString)) BGFieldManagerUnityObject.CheckType(BGUtil.GetType(_displayString), _displayString);

                var result = (BGUtil.Create<BGField>(fieldType, false, meta, name) as BGAssetLoaderA.WithLoaderI);
                result.AssetLoader = _loader;

                // Type and subclass settings are applied only when a type name was entered;
                // otherwise the field keeps its defaults.
                if (!string.IsNullOrEmpty(_displayString))
                {
                    var f = (BGFieldUnityObjectList)result;
                    f.AssetType = BGUtil.GetType(_displayString);
                    f.AllowSubclasses = _allowSubclasses;
                }

                // The chosen loader is stored as the default, and Init reloads it, so the next add
                // starts with the same loader and blank type text.
                SaveEditorPrefs();

                Init();
            }

            /// <summary>
            /// Errors while writing prefs are swallowed so that they cannot undo a field that was
            /// already added.
            /// </summary>
            private void SaveEditorPrefs()
            {
                try
                {
                    BGEditorPrefs.DefaultAssetLoader = _loader.GetType().FullName;
                    BGEditorPrefs.DefaultAssetLoaderConfig = _loader.ConfigToString();
                }
                catch
                {
                }
            }
        }
    }
}
