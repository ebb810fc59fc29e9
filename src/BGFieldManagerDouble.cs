/*
 * Edits a double field inline with Unity's DoubleField, styled by the shared GetStyle helper and
 * laid out with the field context's options.
 */
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerDouble : BGFieldManagerInlinedA<double>
    {
		#region protected
		protected override double ShowEditor(double value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

		public static double Show(double value, BGFieldViewContext fieldContext) => EditorGUILayout.DoubleField(value, GetStyle(fieldContext), fieldContext.Options);
		#endregion

	}
}
