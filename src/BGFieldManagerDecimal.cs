/*
 * Edits a decimal field as free text. The text is parsed only when the box changed, and text that
 * decimal.TryParse rejects in the current culture keeps the previous value.
 */
using BansheeGz.BGDatabase;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerDecimal : BGFieldManagerInlinedA<decimal>
    {
		#region protected
		protected override decimal ShowEditor(decimal value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

		public static decimal Show(decimal value, BGFieldViewContext fieldContext)
		{
			EditorGUI.BeginChangeCheck();

			var str = EditorGUILayout.TextField(value.ToString(), GetStyle(fieldContext), fieldContext.Options);

			if (!EditorGUI.EndChangeCheck()) return value;


			return decimal.TryParse(str, out var result) ? result : value;
        }

        #endregion
    }
}
