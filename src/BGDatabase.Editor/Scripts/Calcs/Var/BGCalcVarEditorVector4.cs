using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general Vector4 edit control.
    /// </summary>
    public class BGCalcVarEditorVector4 : BGCalcVarEditorA
    {
        public override int TypeCode => 23;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // Drawing is delegated to the Vector4 field manager. The stored value must be a boxed
            // Vector4.
            variable.Value = BGFieldManagerVector4.Show((Vector4) variable.Value, ctx);
        }
    }
}
