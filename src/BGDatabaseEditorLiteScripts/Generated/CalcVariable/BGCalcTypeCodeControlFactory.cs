/*
 * Builds UI Toolkit controls that edit a calculation variable's value, choosing the control by the
 * runtime type of the type code. Scalar kinds show a button labelled with the current value;
 * clicking it opens a small drop-down window that holds a matching field, and each change event
 * relabels the button and passes the new value to the caller's setter. Enum-like kinds open a
 * context menu, reference kinds open selection popups, vectors open an IMGUI popup, and color is
 * edited inline. The setter is the only route back to the caller, and a type code no case handles
 * throws.
 */
using System;
using System.Globalization;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.UIElements;
using UnityEngine;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcTypeCodeControlFactory
    {
        /// <summary>
        /// Utility window that hosts exactly one field as a drop-down at the mouse position.
        /// </summary>
        internal class PopupEditor : EditorWindow
        {
            internal static void Show(VisualElement element)
            {
                // GetWindow returns the already open instance if there is one, so the root is
                // cleared first and only the newest field is ever shown.
                var window = GetWindow<PopupEditor>(true, BGLocalizationDefaults.EmptyString, true);
                window.titleContent = GUIContent.none;

                window.rootVisualElement.Clear();
                window.rootVisualElement.Add(element);
                element.Focus();

                window.rootVisualElement.MarkDirtyRepaint();
                // Reads Event.current, so Show must run while an IMGUI event is being handled,
                // such as a button click, and it converts the GUI mouse position to screen
                // coordinates.
                var position = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
                // Anchors a 2x2 rect at the cursor and opens a 180 by 26 pixel drop-down below it.
                window.ShowAsDropDown(new Rect(position.x, position.y, 2, 2), new Vector2(180, 26));
            }
        }


        /// <summary>
        /// The value must already be boxed as the CLR type that matches the type code, or the
        /// unboxing casts throw InvalidCastException. A null value falls back to a default such as
        /// false, an empty string or 0. The delayed flag is used only by the byte case.
        /// </summary>
        public static VisualElement Create(BGCalcTypeCode typeCode, object value, Action<object> setter, bool delayed = false)
        {
            switch (typeCode)
            {
                case BGCalcTypeCodeBool bGCalcTypeCodeBool:
                {
                    var val = value != null && (bool)value;

                    var text = val.ToString();
                    // The label comes from bool.ToString, so it reads "True" or "False".
                    return Create<bool>(text, new Toggle {value = val}, b => setter(b), null);
                }
                case BGCalcTypeCodeString bGCalcTypeCodeString:
                {
                    var val = value == null ? BGLocalizationDefaults.EmptyString : (string) value;
                    var text = val.ToString();

                    var textEdit = new TextField {value = val};

                    var button = Create<string>(text, textEdit, s => setter(s), null);
                    // The minimum size keeps the button a usable click target even when its text
                    // is empty.
                    button.style.minWidth = 16;
                    button.style.minHeight = 18;
                    return button;
                }
                case BGCalcTypeCodeInt bGCalcTypeCodeInt:
                {
                    var val = value == null ? 0 : (int) value;
                    var text = val.ToString();
                    return Create<int>(text, new IntegerField {value = val}, i => setter(i), null);
                }
                case BGCalcTypeCodeFloat bGCalcTypeCodeFloat:
                {
                    var val = value == null ? 0f : (float) value;
                    // Formatting with the invariant culture shows 1.5 as "1.5" on every locale
                    // rather than "1,5".
                    var text = val.ToString(CultureInfo.InvariantCulture);
                    return Create<float>(text, new FloatField {value = val}, a => setter(a), null);
                }
                case BGCalcTypeCodeBGId bGCalcTypeCodeBGId:
                {
                    // BGId values are edited as text, so the setter receives a string rather than
                    // a BGId.
                    var val = value == null ? BGLocalizationDefaults.EmptyString : value.ToString();
                    var text = val.ToString();

                    var textField = new TextField {value = val};
                    // The validator drops change events whose text does not parse as a BGId, so
                    // the button text and the setter keep the last valid id while the field still
                    // shows what was typed.
                    var button = Create<string>(text, textField, s => setter(s), Foo);
                    button.style.minWidth = 16;
                    button.style.minHeight = 18;
                    return button;

                    bool Foo(string s)
                    {
                        return BGId.TryParse(s, out _);
                    }
                }
                case BGCalcTypeCodeEnum bGCalcTypeCodeEnum:
                {
                    var enumType = bGCalcTypeCodeEnum.EnumType;
                    // A missing enum type, or an enum with no members, yields a read-only label
                    // instead of a control.
                    if (enumType == null)
                    {
                        return new Label(Localization.BGCalcTypeCodeControlFactory.Null);
                    }

                    var enumValues = Enum.GetValues(enumType);
                    if (enumValues.Length == 0)
                    {
                        return new Label(Localization.BGCalcTypeCodeControlFactory.EmptyEnum);
                    }

                    return Create(value, setter, enumValues);
                }
                case BGCalcTypeCodeEntityRuntime bGCalcTypeCodeEntityRuntime:
                {
                    var meta = bGCalcTypeCodeEntityRuntime.Meta;
                    if (meta == null)
                    {
                        return new Label(Localization.BGCalcTypeCodeControlFactory.MetaIsNull);
                    }
                    Button button = new Button();
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.Empty : BGEditorUtility.GetEntityName((BGEntity) value);
                    // Clicking asks the manager registered for this meta's runtime type to pick an
                    // entity of that meta.
                    button.clickable = new Clickable(Foo);
                    return button;
                    void Foo()
                    {
                        // open object editor here
                        BGMetaManagerA.GetManager(meta.GetType()).ChoseObject(meta, newEntity =>
                        {
                            // The callback both stores the choice and relabels the button, so the
                            // control shows the new entity without being rebuilt.
                            setter(newEntity);
                            button.text = newEntity == null ? Localization.BGCalcTypeCodeControlFactory.Empty : BGEditorUtility.GetEntityName(newEntity);
                        });
                    }
                }
                case  BGCalcTypeCodeSource bGCalcTypeCodeSource:
                {
                    // The source kind reuses the enum menu, listing the values of
                    // BGCalcUnitSourceEnum.
                    var enumValues = Enum.GetValues(typeof(BGCalcUnitSourceEnum));
                    return Create(value, setter, enumValues);
                }
                case  BGCalcTypeCodeMeta bGCalcTypeCodeMeta:
                {
                    Button button = new Button();
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.Empty : ((BGMetaEntity) value).Name;
                    button.clickable = new Clickable(Foo);
                    return button;
                    void Foo()
                    {
                        // open choose meta popup here
                        BGCalcVarEditorMeta.SelectMeta(newMeta =>
                        {
                            setter(newMeta);
                            button.text = newMeta == null ? Localization.BGCalcTypeCodeControlFactory.Empty : newMeta.Name;
                        });
                    }
                }
                case BGCalcTypeCodeField bGCalcTypeCodeField:
                {
                    Button button = new Button();
                    // Fields are labelled by FullName, both initially and after a pick.
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.Empty : ((BGField) value).FullName;
                    button.clickable = new Clickable(Foo);
                    return button;
                    void Foo()
                    {
                        // open choose field popup here
                        BGCalcVarEditorField.SelectField(newField =>
                        {
                            setter(newField);
                            button.text = newField == null ? Localization.BGCalcTypeCodeControlFactory.Empty : newField.FullName;
                        });
                    }
                }
                case BGCalcTypeCodeEntity bGCalcTypeCodeEntity:
                {
                    Button button = new Button();
                    // The initial label uses the entity's FullName, while after a pick the label
                    // comes from BGEditorUtility.GetEntityName.
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.Empty : ((BGEntity) value).FullName;
                    button.clickable = new Clickable(Foo);
                    return button;
                    void Foo()
                    {
                        // open choose entity popup here
                        BGMetaManagerA.SelectEntity(newEntity =>
                        {
                            setter(newEntity);
                            button.text = newEntity == null ? Localization.BGCalcTypeCodeControlFactory.Empty : BGEditorUtility.GetEntityName(newEntity);
                        }, null, null, null);
                    }
                }
                case BGCalcTypeCodeCell bGCalcTypeCodeCell:
                {
                    Button button = new Button();
                    // A cell has no dedicated label, so its ToString is shown.
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.Empty : value.ToString();
                    button.clickable = new Clickable(Foo);
                    return button;
                    void Foo()
                    {
                        // open choose cell popup here
                        BGCalcVarEditorCell.SelectCell(newCell =>
                        {
                            setter(newCell);
                            button.text = newCell == null ? Localization.BGCalcTypeCodeControlFactory.Empty : newCell.ToString();
                        });
                    }
                }
                case BGCalcTypeCodeByte bGCalcTypeCodeByte:
                {
                    var val = value == null ? (byte) 0 : (byte) value;
                    var text = val.ToString();
                    // Byte is edited through an IntegerField, which raises ChangeEvent<int>. The
                    // cast back to byte wraps unless checked arithmetic is enabled, so 300 reaches
                    // the setter as 44. When delayed is true, the field reports a change only on
                    // Enter or when it loses focus.
                    var integerField = new IntegerField {value = val, isDelayed = delayed};
                    return Create<int>(text, integerField, i => setter((byte) i), null);
                }
                case BGCalcTypeCodeShort bGCalcTypeCodeShort:
                {
                    var val = value == null ? (short) 0 : (short) value;
                    var text = val.ToString();
                    var integerField = new IntegerField {value = val};
                    // Same int-backed approach; without checked arithmetic, 40000 reaches the
                    // setter as -25536.
                    return Create<int>(text, integerField, i => setter((short) i), null);
                }
                case BGCalcTypeCodeSByte bGCalcTypeCodeSByte:
                {
                    var val = value == null ? (sbyte) 0 : (sbyte) value;
                    var text = val.ToString();
                    var integerField = new IntegerField {value = val};
                    // Same int-backed approach for sbyte, so 200 reaches the setter as -56.
                    return Create<int>(text, integerField, i => setter((sbyte) i), null);
                }
                case BGCalcTypeCodeUShort bGCalcTypeCodeUShort:
                {
                    var val = value == null ? (ushort) 0 : (ushort) value;
                    var text = val.ToString();
                    var integerField = new IntegerField {value = val};
                    // Same int-backed approach for ushort, so -1 reaches the setter as 65535.
                    return Create<int>(text, integerField, i => setter((ushort) i), null);
                }
                case BGCalcTypeCodeVector2 bGCalcTypeCodeVector2:
                {
                    Button button = new Button();
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.EmptyVector2 : value.ToString();
                    button.clickable = new Clickable(Foo);
                    return button;
                    // The IMGUI drawer runs on every popup event, not once per edit.
                    void Foo()
                    {
                        // open vector popup here
                        BGPopup.Popup(Localization.BGCalcTypeCodeControlFactory.VectorPopup, 250, 100, drawer, null, null, null);
                        void drawer(BGPopup popup)
                        {
                            var newValue = EditorGUILayout.Vector2Field(Localization.BGCalcTypeCodeControlFactory.XY, value == null ? Vector2.zero : (Vector2) value);
                            // The setter is called only when the vector actually changes. While
                            // value is still null, the comparison is skipped, so the first draw
                            // stores Vector2.zero.
                            if (value != null && newValue.Equals((Vector2) value)) return;
                            setter(newValue);
                            // This writes the parameter captured by the closures, so later draws
                            // and comparisons use the latest vector instead of the original
                            // argument.
                            value = newValue;
                            button.text = newValue.ToString();
                        }
                    }
                }
                case BGCalcTypeCodeVector3 bGCalcTypeCodeVector3:
                {
                    Button button = new Button();
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.EmptyVector3 : value.ToString();
                    button.clickable = new Clickable(Foo);
                    return button;
                    void Foo()
                    {
                        // open vector popup here
                        BGPopup.Popup(Localization.BGCalcTypeCodeControlFactory.VectorPopup, 250, 100, drawer, null, null, null);
                        void drawer(BGPopup popup)
                        {
                            var newValue = EditorGUILayout.Vector3Field(Localization.BGCalcTypeCodeControlFactory.XY, value == null ? Vector3.zero : (Vector3) value);
                            // Same change-only rule as the Vector2 popup; a null start stores
                            // Vector3.zero on the first draw.
                            if (value != null && newValue.Equals((Vector3) value)) return;
                            setter(newValue);
                            value = newValue;
                            button.text = newValue.ToString();
                        }
                    }
                }
                case BGCalcTypeCodeVector4 bGCalcTypeCodeVector4:
                {
                    Button button = new Button();
                    button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.EmptyVector4 : value.ToString();
                    button.clickable = new Clickable(Foo);
                    return button;
                    void Foo()
                    {
                        // open vector popup here
                        BGPopup.Popup(Localization.BGCalcTypeCodeControlFactory.VectorPopup, 250, 100, drawer, null, null, null);
                        void drawer(BGPopup popup)
                        {
                            var newValue = EditorGUILayout.Vector4Field(Localization.BGCalcTypeCodeControlFactory.XY, value == null ? Vector4.zero : (Vector4) value);
                            // Same change-only rule; a null start stores Vector4.zero on the first
                            // draw.
                            if (value != null && newValue.Equals((Vector4) value)) return;
                            setter(newValue);
                            value = newValue;
                            button.text = newValue.ToString();
                        }
                    }
                }
                case BGCalcTypeCodeColor bGCalcTypeCodeColor:
                {
                    // Color is edited inline with no popup: null starts as Color.clear, and every
                    // change event goes straight to the setter.
                    var colorField = new ColorField {value = value == null ? Color.clear : (Color) value};
                    colorField.style.width = 60;
                    colorField.RegisterCallback<ChangeEvent<Color>>(s => setter(s.newValue));
                    return colorField;
                }
                case BGCalcTypeCodeLong bGCalcTypeCodeLong:
                {
                    var val = value == null ? 0L : (long) value;
                    var text = val.ToString();
                    return Create<long>(text, new LongField {value = val}, l => setter(l), null);
                }
            }

            // Reached by any type code no case matches. A null typeCode also matches no case, and
            // then GetType throws NullReferenceException.
            throw new Exception(Localization.BGCalcTypeCodeControlFactory.NoImplFor + typeCode.GetType().FullName);
        }

        /// <summary>
        /// Shared popup-button helper. T must equal the value type of the field's change event, or
        /// the callback never fires; this is why the integer kinds pass int. The field is created
        /// once and reused on every click, so its edits persist between openings.
        /// </summary>
        private static Button Create<T>(string startingValue, VisualElement field, Action<T> setter, Func<T, bool> validator)
        {
            Button button = new Button();
            field.RegisterCallback<ChangeEvent<T>>(evt =>
            {
                        // A rejected value changes neither the label nor the stored value.
                        if (validator != null && !validator(evt.newValue)) return;

                        // A null new value is shown as an empty string.
                        button.text = evt.newValue?.ToString() ?? BGLocalizationDefaults.EmptyString;
                        setter(evt.newValue);
                    });

            button.text = startingValue;
            button.clickable = new Clickable(Clicked);
            return button;

            void Clicked()
            {
                PopupEditor.Show(field);
            }
        }

        /// <summary>
        /// Builds a button that opens a context menu of the given enum values and reports the
        /// picked value through the setter.
        /// </summary>
        private static Button Create(object value, Action<object> setter, Array enumValues)
        {
            var button = new Button();

            button.text = value == null ? Localization.BGCalcTypeCodeControlFactory.Empty : value.ToString();

            button.clickable = new Clickable(Foo);
            return button;

            void Foo()
            {
                // draw context menu from enum
                var menu = new GenericMenu();
                foreach (var enumVal in enumValues)
                {
                    // A menu item is checked when its text equals the button text, so the check
                    // mark follows the last choice.
                    menu.AddItem(new GUIContent(enumVal.ToString()), button.text == enumVal.ToString(), MenuFunction2, enumVal);
                    void MenuFunction2(object val)
                    {
                        // The setter receives the boxed enum value, and the label is updated to
                        // match.
                        setter((Enum) val);
                        button.text = (val).ToString();
                    }
                }

                menu.ShowAsContext();
            }
        }
    }


}
