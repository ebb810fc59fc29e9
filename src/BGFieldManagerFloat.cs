/*
 * Edits a float field inline with Unity's FloatField, styled by the shared GetStyle helper and
 * laid out with the field context's options.
 */
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerFloat : BGFieldManagerInlinedA<float>
    {
		#region protected
		protected override float ShowEditor(float value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

		public static float Show(float value, BGFieldViewContext fieldContext) => EditorGUILayout.FloatField(value, GetStyle(fieldContext), fieldContext.Options);
		#endregion
	}
}
