/*
 * Edits an animation curve inline with Unity's curve field through the shared class-field base,
 * without overriding the add handler.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldAnimationCurve2020
    /// </summary>
    public class BGFieldManagerAnimationCurve2020:BGFieldManagerUnityClassInlinedA<AnimationCurve>{
        protected override AnimationCurve Edit(Rect position, AnimationCurve value) {
            return EditorGUI.CurveField(position, value);
        }
    }
}
