/*
 * Draws the editor pane for a single filter condition: an error line with a delete button, a field
 * picker, an operator popup and the operator's own value editor. The field is chosen in a popup
 * BGFieldSelectorGui, whose OnSelect writes the field id into the function and drops an operator
 * the new field does not support. The operator popup is rebuilt on every GUI pass from the
 * operators offered for the current field, with a leading entry at index 0 meaning none. Every
 * edit changes the BGFilterFunction directly, and deletion also removes it from its parent group
 * and reports it through OnDelete.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGPaneFilterFunction : BGPaneFilterFunctionA
    {
        /// <summary>
        /// The condition being edited; the pane writes field and operator changes straight into it
        /// and keeps no copy of them.
        /// </summary>
        private readonly BGFilterFunction function;

        public BGPaneFilterFunction(BGFilterFunction function)
        {
            this.function = function;
        }

        private GUIStyle headerErrorStyle;

        public override void Gui()
        {
            headerErrorStyle = BGEditorUtility.Assign<GUIStyle>(ref headerErrorStyle,
                                                                () => new GUIStyle()
                                                                      {normal = {textColor = Color.red}});

            BGEditorUtility.Vertical(BGStyle.Pane,
                                     () =>
                                     {
                                         BGEditorUtility.Horizontal(() =>
                                                                    {
                                                                        //error
                                                                        string error;
                                                                        // The function's error text, if any, is shown in red
                                                                        // at the left of the header.
                                                                        if ((error = function.Error) != null)
                                                                            GUILayout.Label(error, headerErrorStyle);

                                                                        GUILayout.FlexibleSpace();
                                                                        if (GUILayout.Button(L.Cfw, BGStyle.Button))
                                                                        {
                                                                            // The function is taken out of its parent first,
                                                                            // then OnDelete tells the owner; OnDelete must be
                                                                            // assigned and the function must have a parent, or
                                                                            // this throws.
                                                                            function.Parent.Remove(function);
                                                                            OnDelete(function);
                                                                        }
                                                                    });


                                         //contents
                                         using (BGUsingEditor.LabelWidth(80))
                                         {
                                             //field
                                             BGEditorUtility.Horizontal(() =>
                                                                        {
                                                                            BGEditorUtility.Label(L.Gew, 80);
                                                                            // The meta comes from the global repository by the
                                                                            // filter root's meta id; when GetField returns null,
                                                                            // the button uses the error style and the
                                                                            // placeholder caption.
                                                                            var metaEntity =
                                                                                BGRepo.I.GetMeta(function.Root.MetaId);
                                                                            var field =
                                                                                metaEntity.GetField(function.FieldId,
                                                                                    false);
                                                                            if (GUILayout.Button(
                                                                                                 field == null
                                                                                                     ? L.cC
                                                                                                     : field.Name,
                                                                                                 field == null
                                                                                                     ? BGStyle
                                                                                                         .ButtonError
                                                                                                     : BGStyle.Button))
                                                                            {
                                                                                // Declared before it is assigned so the OnSelect
                                                                                // lambda can refer to the selector it belongs to,
                                                                                // which C# definite assignment requires.
                                                                                BGFieldSelectorGui gui = null;
                                                                                gui = new BGFieldSelectorGui(
                                                                                        metaEntity,
                                                                                        field == null
                                                                                            ? null
                                                                                            : new BGDBField.FieldPath(
                                                                                             field),
                                                                                        null)
                                                                                      {
                                                                                          OnSelect = path =>
                                                                                                     {
                                                                                                         // A null path clears the field to BGId.Empty, which
                                                                                                         // hides the operator popup and editor below; the
                                                                                                         // current operator is kept in that case.
                                                                                                         if (
                                                                                                             path ==
                                                                                                             null)
                                                                                                             function
                                                                                                                 .FieldId
                                                                                                                 = BGId
                                                                                                                  .Empty;
                                                                                                         else
                                                                                                         {
                                                                                                             var targetField =
                                                                                                                 path
                                                                                                                     .TargetField;
                                                                                                             function
                                                                                                                 .FieldId
                                                                                                                 =
                                                                                                                 targetField
                                                                                                                     .Id;
                                                                                                             // After a new field is picked, the existing operator
                                                                                                             // is kept only if it reports support for that field;
                                                                                                             // otherwise it is cleared and the user must pick
                                                                                                             // again.
                                                                                                             var fieldOperator =
                                                                                                                 function
                                                                                                                     .Operator;
                                                                                                             if (fieldOperator !=
                                                                                                                 null)
                                                                                                                 if (!fieldOperator
                                                                                                                     .Support(targetField))
                                                                                                                     function
                                                                                                                             .Operator
                                                                                                                         =
                                                                                                                         null;
                                                                                                         }

                                                                                                         gui.AssignParentGui();
                                                                                                     }
                                                                                      };

                                                                                // Opens a 400 by 500 popup that hands its drawing to
                                                                                // the selector.
                                                                                BGPopup.Popup(L.GrH, 400f, 500f,
                                                                                              popup =>
                                                                                                  gui.Gui(popup));
                                                                            }
                                                                        });

                                             //operator
                                             if (!function.FieldId.IsEmpty)
                                             {
                                                 // Operators are offered only while the meta still
                                                 // has the chosen field, so a stale id shows no
                                                 // popup.
                                                 var metaEntity = BGRepo.I.GetMeta(function.Root.MetaId);
                                                 if (metaEntity.HasField(function.FieldId))
                                                 {
                                                     var operators =
                                                         BGFilterOperatorA.GetOperators(metaEntity.GetField(
                                                                                            function.FieldId, true));
                                                     // Popup index 0 means no operator and index k means
                                                     // operators[k-1], found by Equals; if the current
                                                     // operator is third in the list, FindIndex gives 2
                                                     // and the index is 3, and an operator not in the
                                                     // list gives -1 + 1 = 0, shown as none.
                                                     int index = function.Operator == null
                                                                     ? 0
                                                                     : operators.FindIndex(o =>
                                                                      o.Equals(function.Operator)) + 1;
                                                     var converted = operators.ConvertAll<string>(o => o.Name);
                                                     // The placeholder at position 0 shifts every
                                                     // operator name by one, which matches the index
                                                     // offset above.
                                                     converted.Insert(0, L.cC);
                                                     int selected =
                                                         EditorGUILayout.Popup(L.PIQ, index,
                                                                               converted.ToArray(),
                                                                               BGStyle.Editor_MiniPopup);
                                                     // Writes only when the selection changed; choosing
                                                     // entry 2 passes the type of operators[1] to Create,
                                                     // and entry 0 clears the operator.
                                                     if (selected != index)
                                                         function.Operator = selected == 0
                                                                                 ? null
                                                                                 : BGFilterOperatorA.Create(operators[
                                                                                                                selected -
                                                                                                                    1].GetType());
                                                 }
                                             }

                                             if (!function.FieldId.IsEmpty)
                                             {
                                                 // The operator draws its own value controls, but
                                                 // only while a field is set.
                                                 if (function.Operator != null) function.Operator.Gui(function);
                                             }

                                             if (function.Operator != null)
                                             {
                                                 // The description help box is shown whenever an
                                                 // operator is set, even if the field has been
                                                 // cleared.
                                                 var description = function.Operator.Description;
                                                 if (description != null)
                                                     BGEditorUtility.HelpBox(description, MessageType.Info);
                                             }
                                         }
                                     });
        }
    }
}
