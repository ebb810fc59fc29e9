/*
 * Custom inspector for BGDataBinderBatchGo that draws a show-results toggle, the shared
 * source-method selector, three binder tables (field, template and graph), the ignore-errors
 * toggle, any binder error and the bind buttons. The tables are created in OnEnableInternal, which
 * the base OnInspectorGUI calls once per enable, so base.OnInspectorGUI must run before they are
 * used. Before a bind, the target components of every error-free child binder are recorded in one
 * undo step, while reverse binding records the batch component itself.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor.Bindings;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGDataBinderBatchGo))]
    public class BGEditorDataBinderBatchGo : BGEditorDataBinderGoA
    {
        private BGDataBinderBatchGo _batchGo;
        private BGBindersTableField _tableField;
        private BGBindersTableTemplate _tableTemplate;
        private BGBindersTableGraph _tableGraph;

        /// <summary>
        /// Runs once per enable from the base OnInspectorGUI; all three tables hold the same batch
        /// component.
        /// </summary>
        protected override void OnEnableInternal()
        {
            _batchGo = (BGDataBinderBatchGo) target;

            _tableField = new BGBindersTableField(_batchGo); 
            _tableTemplate = new BGBindersTableTemplate(_batchGo); 
            _tableGraph = new BGBindersTableGraph(_batchGo);
        }

        public override void OnInspectorGUI()
        {
            //entered play mode, oops
            if (BGEditorUtility.EnterPlayModeBlock()) return;

            base.OnInspectorGUI();
            
            BGEditorUtility.UniformStyle(() =>
            {
                //basic buttons
                BGEditorUtility.Horizontal(() =>
                {
                    //show results
                    var showResults = _batchGo.ShowResults;
                    // GUILayout.Toggle returns the new state, so a mismatch with the stored value
                    // means the user clicked this frame; the flip goes through the serialized
                    // property so it is undoable and applied.
                    if (showResults != GUILayout.Toggle(showResults, "Show Results", BGStyle.Editor_toggle, GUILayout.Width(100)))
                    {
                        var showResultsProp = serializedObject.FindProperty("ShowResults");
                        BGEditorDataBinderGoA.Change(showResultsProp, () => showResultsProp.boolValue = !showResults);
                        // Ends the current GUI event right after the change, so the rest of the
                        // layout is not drawn in this pass.
                        GUIUtility.ExitGUI();
                    }

                    GUILayout.Space(8);

                    //source method
                    SourceMethod(false);
                });
                // Drawn here, below the horizontal row, because SourceMethod(false) suppresses the
                // warning that would otherwise appear inside the row.
                ShowSourceManualWarning();
                    


                _tableField.Gui();
                GUILayout.Space(8);
                _tableTemplate.Gui();
                GUILayout.Space(8);
                _tableGraph.Gui();

                BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.Inspector);


                IgnoreErrors();
                
                var error = _batchGo.Error;
                if (error != null)
                    BGEditorUtility.HelpBox(loc.Binder_HasError + System.Environment.NewLine + error, MessageType.Error);
 
                BindButtons();
            });
        }

        protected override void BeforeBind()
        {
            // Collects every component the child binders target, so a single undo step restores
            // them all; when nothing is collected no undo record is made.
            var toUndo = new List<Object>();
            AddIfNotNull(_batchGo.FieldBinders, toUndo);
            AddIfNotNull(_batchGo.TemplateBinders, toUndo);
            AddIfNotNull(_batchGo.GraphBinders, toUndo);
            if (toUndo.Count == 0) return;

            Undo.RecordObjects(toUndo.ToArray(), loc.Binder_UndoBind);
        }

        private static void AddIfNotNull<T>(List<T> binders, List<Object> fotUndo) where T: BGDBA
        {
            // Null or empty lists add nothing, and binders reporting an error are skipped.
            if (binders == null || binders.Count == 0) return;
            
            foreach (var binder in binders)
            {
                if (binder.Error != null) continue;
                fotUndo.Add(binder.TargetComponent);
            }
        }

        protected override void BeforeReverseBind()
        {
            // Only the batch component is recorded here, so undo restores its state after
            // ReverseBind.
            Undo.RecordObject(_batchGo, loc.Binder_UndoBind);
        }
    }
}
