using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general short edit control.
    /// </summary>
    public class BGCalcVarEditorShort : BGCalcVarEditorA
    {
        public override int TypeCode => 18;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The value is widened to int for display and cast back to short, wrapping in an
            // unchecked context: 40000 becomes -25536.
            variable.Value = (short) EditorGUILayout.IntField((short) variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
