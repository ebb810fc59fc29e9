using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general int edit control.
    /// </summary>
    public class BGCalcVarEditorInt : BGCalcVarEditorA
    {
        public override int TypeCode => 4;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The stored value must be a boxed int. A boxed short or long throws when unboxed.
            variable.Value = EditorGUILayout.IntField((int) variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
