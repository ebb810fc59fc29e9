using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Represents a general id edit control.
    /// </summary>
    public class BGCalcVarEditorId : BGCalcVarEditorA
    {
        public override int TypeCode => 6;

        /// <summary>
        /// Displays an edit field for an item.
        /// </summary>
        /// <param name="variable">A calc var that should be presented</param>
        /// <param name="ctx">context</param>
        public override void Edit(BGCalcVar variable, BGFieldViewContext ctx)
        {
            // The value changes only when the text differs from the current id and parses. Text
            // that fails to parse is not stored.
            var oldValue = ((BGId) variable.Value).ToString();
            var newValue = EditorGUILayout.TextField(oldValue, BGStyle.Cell, ctx.Options);
            if (oldValue == newValue) return;

            if (BGId.TryParse(newValue, out var id)) variable.Value = id;
        }
    }
}
