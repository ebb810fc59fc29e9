using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general float edit control.
    /// </summary>
    public class BGCalcVarEditorFloat : BGCalcVarEditorA
    {
        public override int TypeCode => 5;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The stored value must be a boxed float. A boxed int or double throws when unboxed.
            variable.Value = EditorGUILayout.FloatField((float) variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
