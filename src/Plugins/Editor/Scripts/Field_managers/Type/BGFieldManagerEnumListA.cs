/*
 * Editor manager for fields that hold a list of enum values of type T. In the entity grid it draws
 * a button whose caption lists the defined values stored for the entity. Clicking the button opens
 * a popup that depends on the field mode. StaticEnum mode shows one BGEnumTable bound to the
 * entity's value, plus a clear button. The other mode shows a split pane with an included table
 * and a not-included table. The class also supplies a settings popup for changing the enum type
 * and an add handler that chooses the mode a new field starts in.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerEnumListA<T> : BGFieldManagerA where T : struct, IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// Pixels subtracted from the split pane's left width to size the included table; with the
        /// initial left width of 280 the table gets 262.
        /// </summary>
        const int shiftX = 18;

        /// <summary>
        /// Does nothing unless the cell button was clicked in this GUI pass; after a click, exactly
        /// one of the two popups is opened.
        /// </summary>
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var myField = (BGFieldEnumListA<T>) field;

            //editor button
            if (!Button(myField, entity, fieldContext)) return;

            // Recorded on every click, before either popup opens, so it happens even if the user
            // changes nothing.
            context.SetLastUpdatedFieldId(field.Id);

            //in staticEnum mode...
            if (myField.Mode == BGFieldEnumListModeEnum.StaticEnum)
            {
                // The table reads and writes through these delegates, so each edit is stored
                // straight into the entity's value at entity.Index.
                var list = new BGEnumTable(myField.EnumType, () => myField[entity.Index], list1 => myField[entity.Index] = list1);
                BGPopup.Popup(BGMetaConst.Get().Editor_EnumListA_Settings, 270, 400, popup =>
                {
                    if (BGEditorUtility.Button(BGMetaConst.Get().Editor_EnumListA_Settings_clear, 0))
                    {
                        // Setting null removes the list; GetButtonText then shows the no-value
                        // caption.
                        myField[entity.Index] = null;
                        BGEditorUtility.ExitGui();
                    }

                    list.Gui(popup);
                });

                // Without this return the dynamic-mode popup would open as well.
                return;
            }


            //in DynamicDbEntity mode...
            var tableIncluded = new BGEnumTableIncluded<T>(myField, entity) {HeightProvider = () => 300};
            // Both tables and the pane below use the same fixed height of 300.
            var tableNotIncluded = new BGEnumTableNotIncluded<T>(myField, entity) {HeightProvider = () => 300};

            // Captured by the popup callback, so the pane is built on the first callback call and
            // reused on later repaints.
            BGSplitPane<BGEnumTableIncluded<T>, BGEnumTableNotIncluded<T>> pane = null;


            // The title joins three constant fragments around the entity name and field name; the
            // popup is 540 by 300.
            BGPopup.Popup($"{BGMetaConst.Get().Editor_EnumListA_Settings_list1}{entity.Name}{BGMetaConst.Get().Editor_EnumListA_Settings_list2}{myField.Name}{BGMetaConst.Get().Editor_EnumListA_Settings_list3}", 540, 300, popup =>
            {
                // Built inside the callback because OnClear needs this popup instance in order to
                // close it.
                if (pane == null)
                {
                    //split pane
                    tableIncluded.OnClear = () =>
                    {
                        // Clearing empties the value, marks the field as updated and closes the
                        // popup in that order.
                        myField.ClearValue(entity.Index);
                        context.SetLastUpdatedFieldId(myField.Id);
                        popup.Close();
                    };


                    pane = new BGSplitPane<BGEnumTableIncluded<T>, BGEnumTableNotIncluded<T>>(tableIncluded, tableNotIncluded) {HeightGetter = () => 300};
                    pane.SetLeftWidth(280);
                    // Evaluated on each call, so the included table's width follows the splitter:
                    // left width minus shiftX, truncated to an int.
                    tableIncluded.getWidth = () => (int) pane.GetLeftWidth() - shiftX;
                }

                pane.Gui();
            }
            );
        }

        /// <summary>
        /// Returns true only on the frame the button is clicked; the style depends on whether this
        /// is the last cell and whether any defined value exists.
        /// </summary>
        protected virtual bool Button(BGFieldEnumListA<T> field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            bool hasValue;
            return GUILayout.Button(GetButtonText(field, entity, out hasValue), BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, hasValue), fieldContext.Options);
        }


        /// <summary>
        /// Builds the caption from values that the enum type defines, skipping undefined ones. For
        /// [A, B, 99] with 99 undefined, it returns the status text for 2, then the values prefix,
        /// then "A", the separator and "B". A null list, an empty list, or a list with no defined
        /// values gives the no-value text with hasValue false.
        /// </summary>
        private string GetButtonText(BGFieldEnumListA<T> field, BGEntity e, out bool hasValue)
        {
            hasValue = false;
            var result = BGMetaConst.Get().Editor_EnumListA_editor_noValue;
            var enumList = field[e.Index];
            if (enumList == null || enumList.Count == 0) return result;

            result = BGMetaConst.Get().Editor_EnumListA_editor_values;
            hasValue = true;
            // Counts shown values; it decides when a separator is needed and supplies the number
            // for the status prefix.
            var first = 0;
            foreach (var value in enumList)
            {
                //we will show values that exist only
                if (!Enum.IsDefined(field.EnumType, value)) continue;

                if (first > 0)
                {
                    result += BGMetaConst.Get().Editor_EnumListA_editor_values_separator;
                }

                first++;
                result += Enum.GetName(field.EnumType, value);
            }

            if (first > 0)
            {
                // The count of defined values, not the list length, is formatted into the prefix.
                result = string.Format(BGMetaConst.Get().Editor_EnumListA_editor_status, first) + result;
            }
            else
            {
                hasValue = false;
                result = BGMetaConst.Get().Editor_EnumListA_editor_noValue;
            }

            return result;
        }

        public override Action<BGField> GetEditSettings() => EditSettings;


        /// <summary>
        /// T's type is passed as the enum type for newly added fields.
        /// </summary>
        public override AddHandler GetAddHandler() => new AddHandlerEnumListA(typeof(T));

        /// <summary>
        /// Adds a mode popup to the base enum add dialog and creates the field with the chosen
        /// mode.
        /// </summary>
        internal class AddHandlerEnumListA : BGFieldManagerEnumAbstract<T>.AddHandlerEnumAbstract
        {
            //in what mode we generate enums
            private BGFieldEnumListModeEnum modeWhenInitial;

            public AddHandlerEnumListA(Type enumType) : base(null, enumType)
            {
                // The lambda reads modeWhenInitial when it runs, so the mode last chosen in OnGui
                // is used rather than the value at construction.
                onCreate = (meta, name, type) => { new BGFieldEnumList(meta, name, type) {Mode = modeWhenInitial}; };
            }

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                base.OnGui(meta, fieldType);
                // The selection is stored in the handler's field so it survives between GUI
                // passes.
                modeWhenInitial = ModeSelection(modeWhenInitial);
            }
        }

        /// <summary>
        /// Draws the mode popup with a four-line tooltip and returns the selection, which is the
        /// passed mode if the user changed nothing.
        /// </summary>
        private static BGFieldEnumListModeEnum ModeSelection(BGFieldEnumListModeEnum mode) => (BGFieldEnumListModeEnum) EditorGUILayout.EnumPopup(
            new GUIContent(
                BGMetaConst.Get().Editor_EnumListA_Mode,
                BGMetaConst.Get().Editor_EnumListA_Mode_tooltip1 + Environment.NewLine +
                BGMetaConst.Get().Editor_EnumListA_Mode_tooltip2 + Environment.NewLine +
                BGMetaConst.Get().Editor_EnumListA_Mode_tooltip3 + Environment.NewLine +
                BGMetaConst.Get().Editor_EnumListA_Mode_tooltip4),
            mode,
            BGStyle.Editor_MiniPopup);

        /// <summary>
        /// enumTypeName is captured by the popup callback, so typed text persists across repaints.
        /// Checks run in order when Change is pressed: empty name, unchanged name, then the error
        /// from GetErrorForEnumType for the resolved type against the field's underlying type.
        /// </summary>
        private void EditSettings(BGField e)
        {
            var field = (BGFieldEnumListA<T>) e;
            var enumTypeName = field.EnumType.FullName;

            BGPopup.Popup(BGMetaConst.Get().Editor_EnumList_editType, 500, 200, popup =>
            {
                BGEditorUtility.TextField(BGMetaConst.Get().Editor_FieldEnum_editType, enumTypeName, s => enumTypeName = s);

                if (!BGEditorUtility.Button(BGMetaConst.Get().Editor_FieldEnum_editType_change, 120)) return;

                popup.CloseIf(string.IsNullOrEmpty(enumTypeName), BGMetaConst.Get().Editor_FieldEnum_EnumType_errorEmpty);
                popup.CloseIf(string.Equals(enumTypeName, field.EnumType.FullName), BGMetaConst.Get().Editor_FieldEnum_EnumType_errorNoChanges, enumTypeName);

                var enumType = BGUtil.GetType(enumTypeName);
                var error = BGFieldEnumA<T>.GetErrorForEnumType(enumType, field.UnderlyingType);
                popup.CloseIf(!string.IsNullOrEmpty(error), error);

                // Assigning EnumType can throw; the exception message is passed to
                // BGEditorUtility.Exit.
                try
                {
                    field.EnumType = enumType;
                }
                catch (Exception ex)
                {
                    BGEditorUtility.Exit(ex.Message);
                }

                popup.Close();
            }
            );
        }
    }
}
