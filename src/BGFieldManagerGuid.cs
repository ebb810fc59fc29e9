/*
 * Edits a Guid through its text form. New text is parsed only when it differs from the current
 * form, and text the Guid constructor rejects is ignored, keeping the old value.
 */
using System;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerGuid : BGFieldManagerInlinedA<Guid>
    {
		#region protected
		protected override Guid ShowEditor(Guid value, BGFieldViewContext fieldContext) => Show(value, fieldContext);


        public static Guid Show(Guid value, BGFieldViewContext fieldContext)
        {
            var orig = value.ToString();
            var str = EditorGUILayout.TextField(orig, GetStyle(fieldContext), fieldContext.Options);
            try
            {
                if (str != orig) value = new Guid(str);
            }
            catch
            {
            }

            return value;
        }
		#endregion
	}
}
