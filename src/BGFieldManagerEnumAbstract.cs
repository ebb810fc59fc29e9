/*
 * Provides the editor behaviour shared by enum field managers whose enum's underlying type is T.
 * Edit shows an error label when the enum type cannot be resolved, a flags picker when the type
 * has FlagsAttribute, and an EnumPopup otherwise. The flags picker lists the set flag names on a
 * button and opens a popup table whose selection is OR-ed back into one value. The settings popup
 * and EnumAddHandler both use EnumField to type or pick an enum name, then validate it against T
 * before applying it, and subclasses supply NewField to build the concrete field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

// ReSharper disable ArrangeMethodOrOperatorBody

namespace BansheeGz.BGDatabase.Editor
{
    public abstract partial class BGFieldManagerEnumAbstract<T> : BGFieldManagerA
        where T : struct, IComparable, IConvertible, IFormattable
    {
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity,
            BGFieldViewContext fieldContext)
        {
            var enumField = (BGFieldEnumAContract<T>) field;

            if (enumField.EnumTypeNullable == null)
            {
                GUILayout.Label(new GUIContent(va.apa.ON(), va.apa.On() + enumField.EnumTypeName + va.apa.OO()),
                    new GUIStyle(BGStyle.CellLB) {normal = {textColor = Color.red}}, fieldContext.Options);
                return;
            }


            if (BGUtil.HasAttribute<FlagsAttribute>(enumField.EnumType, true))
            {
                FlagsQViewer(enumField, entity, fieldContext);
                return;
            }

            var oldValue = enumField[entity.Index];
            var newValue = EditorGUILayout.EnumPopup(oldValue,
                fieldContext.Last ? BGStyle.CellPopup : BGStyle.CellPopupLB,
                fieldContext.Options);

            // Writes the value, and records the last updated field id, only when the popup
            // returned a different value.
            if (!Equals(oldValue, newValue))
            {
                context.SetLastUpdatedFieldId(field.Id);
                enumField[entity.Index] = newValue;
            }
        }

        private void FlagsQViewer(BGFieldEnumAContract<T> enumField, BGEntity entity,
        BGFieldViewContext fieldContext)
        {
            var enumType = enumField.EnumType;
            // This parsed value is skipped when naming set flags and is the start value for OR-ing
            // a selection. It is also stored for a null selection and by the clear button.
            var zero = (Enum) Enum.Parse(enumType, va.apa.cM());

            var enumValues = Enum.GetValues(enumType);

            string s = va.apa.K();
            var value = enumField[entity.Index];
            foreach (Enum e in enumValues)
            {
                // HasFlag is true for this zero value on any input, so it is excluded explicitly,
                // and other members are listed when all their bits are set. Example: a stored 5
                // with members A=1 and B=4 yields the names A and B joined by the separator.
                if (!Equals(e, zero) && value.HasFlag(e))
                {
                    if (s.Length != 0)
                        s += va.apa.FI();

                    s += Enum.GetName(enumType, e);
                }
            }

            // When no non-zero member is set, the button shows the zero member's name, or a
            // fallback text when Enum.GetName finds no member, and uses the no-value style.
            var hasValue = true;
            if (s.Length == 0)
            {
                s = Enum.GetName(enumType, zero) ?? va.apa.Oo();
                hasValue = false;
            }


            if (!GUILayout.Button(s, BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, hasValue),
                fieldContext.Options)) return;


            var table = new BGEnumTable(enumType, () =>
            {
                List<Enum> list;
                var fieldValue = enumField[entity.Index];

                // Builds the table's selection from each member whose bits are all present in the
                // stored value. Zero always matches, so it is dropped once anything else matches.
                list = enumValues.Cast<Enum>().Where(e => fieldValue.HasFlag(e)).ToList();
                if (list.Count > 1)
                    list.Remove(zero);
                return list;
            }, list =>
                {
                    // OR-s each selected member's number onto zero in the field's storage width
                    // (int, short or byte), parsing the result back into the enum after each step.
                    // Example: selecting 1 and 4 gives 0|1=1, then 1|4=5. A null list stores zero,
                    // and any other field kind throws.
                    var e = zero;
                    if (list != null)
                    {
                        if (enumField is BGFieldEnumContract)
                            foreach (Enum e1 in list)
                            {
                                    var intValue = Convert.ToInt32(e);
                                    var intValue1 = Convert.ToInt32(e1);
                                    intValue |= intValue1;
                                    e = (Enum) Enum.Parse(enumField.EnumType, intValue.ToString());
                            }
                        else if (enumField is BGFieldEnumShortContract)
                            foreach (Enum e1 in list)
                            {
                                var intValue = Convert.ToInt16(e);
                                var intValue1 = Convert.ToInt16(e1);
                                intValue |= intValue1;
                                e = (Enum) Enum.Parse(enumField.EnumType, intValue.ToString());
                            }
                        else if (enumField is BGFieldEnumByteContract)
                            foreach (Enum e1 in list)
                            {
                                var intValue = Convert.ToByte(e);
                                var intValue1 = Convert.ToByte(e1);
                                intValue |= intValue1;
                                e = (Enum) Enum.Parse(enumField.EnumType, intValue.ToString());
                            }
                        else
                            throw new ArgumentOutOfRangeException(va.apa.Rp());

                    }

                    enumField[entity.Index] = e;
                },
                f => Equals(zero, f));

            BGPopup.Popup(va.apa.OP(), 270, 400, popup =>
            {
                // Clear stores zero directly, without going through the table's selection
                // callback.
                if (BGEditorUtility.Button(va.apa.HR(), 0))
                {
                    enumField[entity.Index] = zero;
                    BGEditorUtility.ExitGui();
                }

                table.Gui(popup);
            });
        }

        public override Action<BGField> GetEditSettings()
        {
            return field =>
            {
                // The edited name lives in a local captured by the popup closure, so it survives
                // repaints. The field changes only after the apply button is pressed and every
                // check below passes.
                var enumField = (BGFieldEnumAContract) field;
                var enumTypeName = enumField.EnumTypeName;
                var resetControl = new BGEditorUtility.ResetControl();
                BGPopup.Popup(va.apa.KJ(), 500, 200, popup =>
                {
                    resetControl.OnGui();

                    EnumField(enumField.UnderlyingType, resetControl, () => enumTypeName,
                        f => enumTypeName = f);

                    if (!BGEditorUtility.Button(va.apa.RQ(), 120)) return;


                    // Checks run in this order: empty name, name equal to the current type,
                    // unresolved type, then GetErrorForEnumType against the field's underlying
                    // type.
                    popup.CloseIf(string.IsNullOrEmpty(enumTypeName), va.apa.Rq());
                    popup.CloseIf(string.Equals(enumTypeName, enumField.EnumTypeName),
                        va.apa.RR(), enumTypeName);

                    var type = BGUtil.GetType(enumTypeName);
                    popup.CloseIf(type == null, va.apa.Rr(),
                        enumTypeName);

                    var error = BGFieldEnumA<T>.GetErrorForEnumType(type, enumField.UnderlyingType);

                    popup.CloseIf(!string.IsNullOrEmpty(error), error);

                    try
                    {
                        // Setting EnumType can throw, and its message goes to BGEditorUtility.Exit
                        // rather than propagating out of the popup callback.
                        enumField.EnumType = type;
                    }
                    catch (Exception e)
                    {
                        BGEditorUtility.Exit(e.Message);
                    }

                    popup.Close();
                });
            };
        }

        protected abstract void NewField(BGMetaEntity meta, string name, Type enumType);

        private static void EnumField(Type type, BGEditorUtility.ResetControl resetControl,
            Func<string> current, Action<string> setCurrent)
        {
            BGEditorUtility.Horizontal(() =>
            {
                using (BGUsingEditor.LabelWidth(130))
                {
                    BGEditorUtility.TextField(new GUIContent(va.apa.RS(), va.apa.Rs()),
                        current(), setCurrent);
                }

                if (!BGEditorUtility.Button(va.apa.CG(), 60)) return;

                // The menu lists only enum types whose underlying type equals the given type and
                // checks the one whose full name matches the current text. On selection it stores
                // that full name and requests a reset on the reset control.
                BGEditorUtility.GetRuntimeTypesMenu(f => f.IsEnum && type == Enum.GetUnderlyingType(f),
                    f => current() == f.FullName,
                    f =>
                    {
                        setCurrent(f.FullName);
                        if (resetControl != null)
                            resetControl.RequestReset();
                    }).ShowAsContext();
            });
        }

        public override AddHandler GetAddHandler()
        {
            // Passes this subclass's NewField and typeof(T), so added fields are validated
            // against, and created for, the subclass's storage type.
            return new EnumAddHandler(NewField, typeof(T));
        }


        /// <summary>
        /// Keeps the typed enum name between OnGui calls. AddField checks that the name is not
        /// empty, resolves the trimmed name and validates it against the underlying type before
        /// calling the factory, throwing BGException on each failure.
        /// </summary>
        internal class EnumAddHandler : AddHandler
        {
            protected Action<BGMetaEntity, string, Type> newField;
            private readonly Type underlyingType;
            private string enumTypeName;

            private readonly BGEditorUtility.ResetControl resetControl;

            public EnumAddHandler(Action<BGMetaEntity, string, Type> newField, Type type)
            {
                resetControl = new BGEditorUtility.ResetControl();
                this.newField = newField;

                underlyingType = type;
            }

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                resetControl.OnGui();
                EnumField(underlyingType, resetControl, () => enumTypeName, s => enumTypeName = s);
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                if (string.IsNullOrEmpty(enumTypeName))
                    throw new BGException(va.apa.Ro());

                var enumType = BGUtil.GetType(enumTypeName.Trim());

                if (enumType == null) throw new BGException(va.apa.RP(), enumTypeName);

                var error = BGFieldEnumA<int>.GetErrorForEnumType(enumType, underlyingType);
                if (!string.IsNullOrEmpty(error))
                    throw new BGException(error);

                newField(meta, name, enumType);
            }
        }
    }
}
