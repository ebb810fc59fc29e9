using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general sbyte edit control.
    /// </summary>
    public class BGCalcVarEditorSByte : BGCalcVarEditorA
    {
        public override int TypeCode => 19;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The value is widened to int for display and cast back to sbyte, wrapping in an
            // unchecked context: 200 becomes -56 and -129 becomes 127.
            variable.Value = (sbyte) EditorGUILayout.IntField((sbyte) variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
