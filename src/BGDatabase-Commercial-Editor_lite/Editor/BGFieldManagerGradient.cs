/*
 * Edits a gradient inline through the shared class-field base. The final true argument turns on
 * HDR in Unity's gradient field.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldGradient
    /// </summary>
    public class BGFieldManagerGradient: BGFieldManagerUnityClassInlinedA<Gradient>
    {
        protected override Gradient Edit(Rect position, Gradient value) {
            return EditorGUI.GradientField(position, GUIContent.none, value, true);
        }
    }
}
