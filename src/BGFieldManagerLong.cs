/*
 * Edits a long field inline with Unity's LongField, styled by the shared GetStyle helper and laid
 * out with the field context's options.
 */
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerLong : BGFieldManagerInlinedA<long>
    {
		#region protected

		protected override long ShowEditor(long value, BGFieldViewContext fieldContext) => Show(value,fieldContext);

		public static long Show(long value, BGFieldViewContext fieldContext) => EditorGUILayout.LongField(value, GetStyle(fieldContext), fieldContext.Options);
		#endregion
	}
}
