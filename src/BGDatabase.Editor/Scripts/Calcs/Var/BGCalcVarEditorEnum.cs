/*
 * Edits a calc variable that holds a value of any enum type, shown as an enum popup in the cell.
 * The enum type must be known before the variable exists, so the class declares a custom add
 * handler whose text field collects a type name. Create resolves that name, checks that it names
 * an enum, and creates the variable with a type code built from that type.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general enum edit control.
    /// </summary>
    public class BGCalcVarEditorEnum : BGCalcVarEditorA
    {
        public override int TypeCode => 7;
        public override bool CustomAddHandler => true;

        /// <summary>
        /// Each read creates a new handler, so a typed name is kept only by the instance whose Gui
        /// collected it.
        /// </summary>
        public override VarAddHandlerI VarAddHandler => new VarAddHandlerImpl();

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The boxed value's runtime enum type decides which entries the popup lists.
            variable.Value = EditorGUILayout.EnumPopup((Enum) variable.Value, BGStyle.CellPopup, ctx.Options);
        }


        private class VarAddHandlerImpl : VarAddHandlerI
        {
            /// <summary>
            /// Stays null until the user types, and null is treated like an empty name in Create.
            /// </summary>
            private string typeName;

            public void Gui()
            {
                BGEditorUtility.Horizontal(() =>
                {
                    GUILayout.Label(BGEditorI18N.BGVarEnumChooseEnum, BGStyle.Editor_label);
                    typeName = EditorGUILayout.TextField(typeName, BGStyle.Editor_textField);
                });
            }

            /// <summary>
            /// Three checks each throw with a message: empty name, a name that does not resolve,
            /// and a non-enum type; a name resolving to a class passes the second check but fails
            /// the third.
            /// </summary>
            public void Create(BGCalcGraph graph, string newName)
            {
                if (string.IsNullOrEmpty(typeName))
                    throw new Exception(BGEditorI18N.BGVarEnumNotSelected);

                var type = BGUtil.GetType(typeName);

                if (type == null)
                    throw new Exception(BGEditorI18N.BGVarEnumNotSelectedBad + typeName);

                if (!type.IsEnum) throw new Exception(BGEditorI18N.BGVarEnumBadSelection + typeName + BGEditorI18N.BGVarEnumBadSelectionEnd);

                var typeCode = new BGCalcTypeCodeEnum(type);
                BGEditorUtility.CatchException(() => BGCalcVar.Create(graph, newName, typeCode));
            }
        }
    }
}
