using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general string control.
    /// </summary>
    public class BGCalcVarEditorString : BGCalcVarEditorA
    {
        public override int TypeCode => 3;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The stored value must be a string or null. Any other type makes the cast throw.
            variable.Value = EditorGUILayout.TextField((string) variable.Value, BGStyle.Cell, ctx.Options);
        }
    }
}
