/*
 * Edits a short through an IntField and discards any number outside the short range, so typing
 * 40000 leaves the previous value in place.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGFieldManagerShort : BGFieldManagerInlinedA<short>
	{
		#region protected
		protected override short ShowEditor(short value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

		public static short Show(short value, BGFieldViewContext fieldContext)
		{
			var result = EditorGUILayout.IntField(value, GetStyle(fieldContext), fieldContext.Options);

            return result < short.MinValue || result > short.MaxValue ? value : (short) result;
		}
		#endregion
	}
}
