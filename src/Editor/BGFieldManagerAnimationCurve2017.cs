/*
 * Edits an animation curve inline with Unity's curve field through the shared class-field base. It
 * replaces the add-field step with a handler that shows a warning before creating the field.
 */
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldAnimationCurve2017
    /// </summary>
    public class BGFieldManagerAnimationCurve2017:BGFieldManagerUnityClassInlinedA<AnimationCurve> {

        protected override AnimationCurve Edit(Rect position, AnimationCurve value) {
            return EditorGUI.CurveField(position, value);
        }

        public override AddHandler GetAddHandler() {
            return new CurveAddHandler();
        }

        private class CurveAddHandler : AddHandler {

            public override void OnGui(BGMetaEntity meta, System.Type fieldType) {
                BGEditorUtility.HelpBox(BGL10n.Get<BGFieldManagerAnimationCurve2017>(BGL10n.Keys.incompatibleWo34), MessageType.Warning);
            }

            public override void AddField(BGMetaEntity meta, string name, System.Type fieldType) {
                // The new field is built from meta and name alone. The handler keeps no options,
                // and the created object is not stored here.
                new BGFieldAnimationCurve2017(meta, name);
            }
        }
    }
}
