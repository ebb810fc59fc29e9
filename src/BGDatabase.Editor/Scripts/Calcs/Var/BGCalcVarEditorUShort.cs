using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general ushort edit control.
    /// </summary>
    public class BGCalcVarEditorUShort : BGCalcVarEditorA
    {
        public override int TypeCode => 20;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The value is widened to int for display and cast back to ushort, wrapping in an
            // unchecked context: -1 becomes 65535 and 70000 becomes 4464.
            variable.Value = (ushort) EditorGUILayout.IntField((ushort) variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
