using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general Vector3 edit control.
    /// </summary>
    public class BGCalcVarEditorVector3 : BGCalcVarEditorA
    {
        public override int TypeCode => 22;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // Drawing is delegated to the Vector3 field manager, so vars match field cells. The
            // value must be a boxed Vector3.
            variable.Value = BGFieldManagerVector3.Show((Vector3) variable.Value, ctx);
        }
    }
}
