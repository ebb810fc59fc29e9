using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general reference edit control.
    /// </summary>
    public class BGCalcVarEditorEntitySource : BGCalcVarEditorA
    {
        public override int TypeCode => 9;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The stored value must be a boxed BGCalcUnitSourceEnum, or the unboxing cast throws.
            variable.Value = EditorGUILayout.EnumPopup((BGCalcUnitSourceEnum) variable.Value, BGStyle.CellPopup, ctx.Options);
        }
    }
}
