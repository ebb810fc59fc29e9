/*
 * Draws the inspector for a template binder whose bound value is a string. It shows the result
 * read-only, or the binder's error, and lets the user edit the template text and a live-update
 * toggle. The target section is left empty.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using System;

#pragma warning disable 219

namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGDataBinderTemplateGo))]
    public class BGEditorDataBinderTemplateGo : BGEditorDataBinderSingleGoA<BGDBTemplate>
    {
        //-----------------------------------------------------
        //private
        //-----------------------------------------------------

        protected override Type TargetType => typeof(string);

        private BGDataBinderTemplateGo dataBinderTemplate;

        protected override void OnEnableInternal()
        {
            base.OnEnableInternal();
            // Cached once on enable so that later drawing calls can use the typed binder.
            dataBinderTemplate = (BGDataBinderTemplateGo) target;
        }

        protected override void InspectorResult()
        {
            // Disabling the GUI keeps the result area read-only.
            using (BGUsingEditor.DisableGUI(true))
            {
                var result = (string)(object) dataBinderTemplate.ValueToBind;
                if (dataBinderTemplate.Error == null) EditorGUILayout.TextArea(result, BGStyle.Editor_textArea);
                else BGEditorUtility.HelpBox(dataBinderTemplate.Error, MessageType.Error);
            }
        }

        protected override void InspectorSource()
        {
            //live update
            BGEditorUtility.EditorToggle(BGDatabaseLocalization.LiveUpdate, dataBinderTemplate.LiveUpdate, value =>
            {
                // The binder is recorded for undo before the toggle value is written.
                Undo.RecordObject(dataBinderTemplate, BGDatabaseLocalization.ChangedBinderGoTemplateLiveUpdate);
                dataBinderTemplate.LiveUpdate = value;
            });

            var text = EditorGUILayout.TextArea(dataBinderTemplate.Template, BGStyle.Editor_textArea, GUILayout.MinHeight(44));
            // A changed template is recorded for undo and stored. It is rebound immediately only
            // when live update is on and the editor is playing, and then the current GUI pass is
            // aborted.
            if (text != dataBinderTemplate.Template)
            {
                Undo.RecordObject(dataBinderTemplate, BGDatabaseLocalization.ChangedBinderGoTemplate);
                dataBinderTemplate.Template = text;
                if (dataBinderTemplate.LiveUpdate && EditorApplication.isPlaying) dataBinderTemplate.Bind();
                GUIUtility.ExitGUI();
            }
        }

        /// <summary>
        /// The template binder has no target settings to draw.
        /// </summary>
        protected override void InspectorTarget()
        {
        }

    }
}
