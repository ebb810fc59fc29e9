using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general byte edit control.
    /// </summary>
    public class BGCalcVarEditorByte : BGCalcVarEditorA
    {
        public override int TypeCode => 17;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // IntField works on int, so the value is widened for display and cast back on store.
            // Out-of-range input wraps in an unchecked context: 300 becomes 44 and -1 becomes 255.
            variable.Value = (byte)EditorGUILayout.IntField((int)(byte)variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
