using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general long edit control.
    /// </summary>
    public class BGCalcVarEditorLong : BGCalcVarEditorA
    {
        public override int TypeCode => 28;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // LongField keeps the full 64-bit range, so unlike the narrower integer editors there
            // is no wrap on store.
            variable.Value = EditorGUILayout.LongField((long) variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
