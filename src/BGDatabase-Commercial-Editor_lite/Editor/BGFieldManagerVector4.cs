/*
 * Edits a Vector4 inline as four float cells for x, y, z and w. The static Show is shared with the
 * nullable Vector4 editor.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{

    /// <summary>
    /// Editor for BGFieldVector4
    /// </summary>
    public class BGFieldManagerVector4:BGFieldManagerInlinedA<Vector4>
    {
        protected override Vector4 ShowEditor(Vector4 value, BGFieldViewContext fieldContext)
        {
            return Show(value,fieldContext);
        }

        public static Vector4 Show(Vector4 value, BGFieldViewContext fieldContext)
        {
            var result = Vector4.zero;
            // The width is split into quarters, so a 160-wide column gives four 40-wide fields.
            // Only the w cell takes its style from GetStyle.
            var options = BGEditorUtility.GetOptions(fieldContext.Width / 4, fieldContext.Height);
            result.x = EditorGUILayout.FloatField(value.x, BGStyle.CellLB, options);
            result.y = EditorGUILayout.FloatField(value.y, BGStyle.CellLB, options);
            result.z = EditorGUILayout.FloatField(value.z, BGStyle.CellLB, options);
            result.w = EditorGUILayout.FloatField(value.w, GetStyle(fieldContext), options);
            return result;
        }
    }
}
