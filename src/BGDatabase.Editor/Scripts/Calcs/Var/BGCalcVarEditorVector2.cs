using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general Vector2 edit control.
    /// </summary>
    public class BGCalcVarEditorVector2 : BGCalcVarEditorA
    {
        public override int TypeCode => 21;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // Drawing is delegated to the Vector2 field manager, so vars match field cells. The
            // value must be a boxed Vector2.
            variable.Value = BGFieldManagerVector2.Show((Vector2) variable.Value, ctx);
        }
    }
}
