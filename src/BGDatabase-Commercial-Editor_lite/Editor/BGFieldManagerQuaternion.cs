/*
 * Edits a quaternion inline as four raw float cells x, y, z and w, with no conversion to angles.
 * The static Show is shared with the nullable quaternion editor.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldQuaternion
    /// </summary>
    public class BGFieldManagerQuaternion : BGFieldManagerInlinedA<Quaternion>
    {
        protected override Quaternion ShowEditor(Quaternion value, BGFieldViewContext fieldContext)
        {
            return Show(value,fieldContext);
        }

        public static Quaternion Show(Quaternion value, BGFieldViewContext fieldContext)
        {
            var result = Quaternion.identity;
            // Each cell gets a quarter of the available width, so a 200-wide column yields four
            // 50-wide fields. Only the w cell takes its style from GetStyle.
            var options = BGEditorUtility.GetOptions(fieldContext.Width / 4, fieldContext.Height);
            result.x = EditorGUILayout.FloatField(value.x, BGStyle.CellLB, options);
            result.y = EditorGUILayout.FloatField(value.y, BGStyle.CellLB, options);
            result.z = EditorGUILayout.FloatField(value.z, BGStyle.CellLB, options);
            result.w = EditorGUILayout.FloatField(value.w, GetStyle(fieldContext), options);
            return result;
        }
    }
}
