/*
 * Draws the popup used to add a graph variable. The type list holds only type codes that support a
 * default value, and the user picks a type and types a name. A type-specific add handler, if one
 * exists, may draw extra fields. Pressing Add rejects an empty or already-used name. It then
 * creates the variable through the handler, or through BGCalcVar.Create when there is no handler.
 * Finally it requests a repaint and closes the popup.
 */
using System;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGCalcVariablesGraphTable
    {
        private void OnAddVar()
        {
            var types = BGCalcTypeCodeRegistry.TypeCodes.Where(v =>v.SupportDefaultValue)
                .ToArray();
            var typeNames = types.Select(v => v.Name)
                .ToArray();

            // These locals are captured by the popup closure, so the selected type, the typed name
            // and the handler persist across the popup's redraws; the first eligible type is
            // preselected.
            int index = 0;
            string name = "";
            BGCalcVarEditorA.VarAddHandlerI handler = BGCalcVarEditorA.Get(types[index]
                .TypeCode)?.VarAddHandler;

            BGPopup.Popup(BGDBMesseges.AddVariable, 400, 120, popUp =>
            {
                //var
                BGEditorUtility.Horizontal(() =>
                {
                    GUILayout.Label(BGDBMesseges.CalcVarType, BGStyle.Editor_label);
                    int newIndex = EditorGUILayout.Popup(index, typeNames, BGStyle.Editor_MiniPopup);
                    // The handler is looked up again only when the selection changes, so the same
                    // handler instance is drawn and used on every redraw while the type stays the
                    // same.
                    if (newIndex != index)
                    {
                        index = newIndex;
                        handler = BGCalcVarEditorA.Get(types[index].TypeCode)?.VarAddHandler;
                    }
                });

                BGEditorUtility.Horizontal(() =>
                {
                    GUILayout.Label(BGDBMesseges.CalcVarName, BGStyle.Editor_label);
                    name = EditorGUILayout.TextField(name, BGStyle.Editor_textField);
                });

                handler?.Gui();

                if (BGEditorUtility.Button(BGDBMesseges.Add))
                {
                    //check
                    if (BGEditorUtility.ShowInfo(string.IsNullOrEmpty(name), BGDBMesseges.CalcVarNameEmpty))
                    {
                        return;
                    }

                    // A name is a duplicate when the graph's variable collection already returns a
                    // variable for it; the info box stays shown and nothing is created.
                    if (BGEditorUtility.ShowInfo(graph.GetVars()
                            .GetVar(name) != null, BGDBMesseges.CalcVarNameExist + name + BGDBMesseges.Exist))
                    {
                        return;
                    }

                    //add var!
                    BGEditorUtility.CatchException(() =>
                    {
                        if (handler != null)
                            handler.Create(graph, name);
                        else
                            BGCalcVar.Create(graph, name, types[index]);

                        MarkDirtyRepaint?.Invoke();

                        // If creation throws, CatchException handles it before this line, so the
                        // popup stays open and the user can correct the input.
                        popUp.Close();
                    }, null, null, true);
                }
            });
        }
    }
}
