/*
 * Edits a Vector3 inline as three float cells. The static Show is shared with the nullable Vector3
 * editor.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{

    /// <summary>
    /// Editor for BGFieldVector3
    /// </summary>
    public class BGFieldManagerVector3:BGFieldManagerInlinedA<Vector3>
    {
        protected override Vector3 ShowEditor(Vector3 value, BGFieldViewContext fieldContext)
        {
            return Show(value,fieldContext);
        }

        public static Vector3 Show(Vector3 value, BGFieldViewContext fieldContext)
        {
            var result = Vector3.zero;
            // Each cell gets a third of the width, so a 150-wide column gives three 50-wide
            // fields. Only the z cell takes its style from GetStyle.
            var options = BGEditorUtility.GetOptions(fieldContext.Width / 3, fieldContext.Height);
            result.x = EditorGUILayout.FloatField(value.x, BGStyle.CellLB, options);
            result.y = EditorGUILayout.FloatField(value.y, BGStyle.CellLB, options);
            result.z = EditorGUILayout.FloatField(value.z, GetStyle(fieldContext), options);
            return result;
        }
    }
}
