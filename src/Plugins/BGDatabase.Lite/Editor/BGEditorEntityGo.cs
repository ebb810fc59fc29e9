/*
 * Draws the Unity inspector for BGEntityGo components by handing the work to a
 * BGEditorEntityGoDefault. That helper is created on the first draw and disposed in OnDestroy.
 * After the helper's GUI, the default inspector is drawn, unless a play-mode block returns early.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGEntityGo), true)]
    public class BGEditorEntityGo : UnityEditor.Editor
    {
        protected BGEditorEntityGoDefault delegateEditor;

        protected virtual void OnEnable()
        {
        }

        public override void OnInspectorGUI()
        {
            if (BGEditorUtility.EnterPlayModeBlock()) return;

            // Created on first draw; the context passes the target, serializedObject and this
            // editor's Repaint method as a callback.
            if (delegateEditor == null) Init();
            delegateEditor.Gui();
            DrawDefault();
        }

        public virtual void OnDestroy()
        {
            if (delegateEditor == null) return;
            delegateEditor.Dispose();
            delegateEditor = null;
        }

        public virtual void DrawDefault()
        {
            DrawDefaultInspector();
        }

        private void Init()
        {
            delegateEditor =
                new BGEditorEntityGoDefault(new BGEditorEntityGoDefault.BGEditorEntityGoContext((BGEntityGo) target,
                    serializedObject, Repaint));
        }
    }
}
