/*
 * Edits an int field inline with Unity's IntField, styled by the shared GetStyle helper and laid
 * out with the field context's options.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGFieldManagerInt : BGFieldManagerInlinedA<int>
	{
		#region protected

		protected override int ShowEditor(int value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

		public static int Show(int value, BGFieldViewContext fieldContext) => EditorGUILayout.IntField(value, GetStyle(fieldContext), fieldContext.Options);

		#endregion

	}
}
