using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general reference edit control.
    /// </summary>
    public class BGCalcVarEditorEntity : BGCalcVarEditorA
    {
        public override int TypeCode => 15;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            var entity = (BGEntity)variable.Value;

            // A null value shows the not-set label. The value is written later by the selector's
            // callback, not during this GUI pass.
            if (!GUILayout.Button(entity == null ? BGEditorI18N.BGNotSet : entity.FullName, BGStyle.CellButton, ctx.Options)) return;


            BGMetaManagerA.SelectEntity(a => variable.Value = a);
        }
    }
}
