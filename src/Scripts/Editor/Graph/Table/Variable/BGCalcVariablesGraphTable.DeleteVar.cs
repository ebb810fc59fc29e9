/*
 * Asks for confirmation, then notifies OnBeforeVarDelete while the variable still exists in the
 * graph, so listeners can remove dependent nodes, and only afterwards removes it by id.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGCalcVariablesGraphTable
    {
        private void OnDeleteVar(BGCalcVar variable)
        {
            BGEditorUtility.Confirm("Delete variable " + variable.Name + " ?", () =>
            {
                OnBeforeVarDelete?.Invoke(variable);
                graph.GetVars().RemoveVar(variable.Id);
            });
        }
    }
}
