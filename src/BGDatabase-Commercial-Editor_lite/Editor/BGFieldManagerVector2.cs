/*
 * Edits a Vector2 inline as two float cells, each half the column width. The static Show is shared
 * with the nullable Vector2 editor.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldVector2
    /// </summary>
    public class BGFieldManagerVector2:BGFieldManagerInlinedA<Vector2>
    {
        protected override Vector2 ShowEditor(Vector2 value, BGFieldViewContext fieldContext)
        {
            return Show(value,fieldContext);
        }

        public static Vector2 Show(Vector2 value, BGFieldViewContext fieldContext)
        {
            var result = Vector2.zero;
            var options = BGEditorUtility.GetOptions(fieldContext.Width / 2, fieldContext.Height);
            result.x = EditorGUILayout.FloatField(value.x, BGStyle.CellLB, options);
            // Only this last cell takes its style from GetStyle; the first always uses the
            // left-bordered cell style.
            result.y = EditorGUILayout.FloatField(value.y, GetStyle(fieldContext), options);
            return result;
        }
    }
}
