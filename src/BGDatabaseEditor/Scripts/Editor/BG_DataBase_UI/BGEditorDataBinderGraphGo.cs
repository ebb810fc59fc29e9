/*
 * Custom inspector for a graph-based data binder that keeps the binder's serialized graph bytes in
 * step with its in-memory graph. On enable it subscribes to the graph's change event, and on
 * disable it unsubscribes; each change re-serializes the graph under Undo. The result section runs
 * the graph in View mode with a pooled flow context, timing the run and reporting any error. The
 * source section edits live update and the result type, and opens the graph window. Changing the
 * result type may strip SetResult units after the user confirms.
 */
using BansheeGz.BGDatabase;
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using va;


namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGDataBinderGraphGo))]
    public class BGEditorDataBinderGraphGo : BGEditorDataBinderSingleGoA<BGDBGraph>
    {
        //types
        public static readonly BGCalcTypeCode[] TypeOptions = new[] {BGCalcTypeCodeRegistry.String, BGCalcTypeCodeRegistry.Bool, BGCalcTypeCodeRegistry.Int, BGCalcTypeCodeRegistry.Float, BGCalcTypeCodeRegistry.Object, BGCalcTypeCodeRegistry.Long};

        // Binder
        private int previousVersion;

        /// <summary>
        /// Inspected binder, cast from target in OnEnableInternal.
        /// </summary>
        private BGDataBinderGraphGo graphBinder;

        protected override Type TargetType => graphBinder.TargetType;

        /// <summary>
        /// Writing the bytes back into GraphContent after recording Undo is what lets an edit to
        /// the graph persist and be undone.
        /// </summary>
        private void Changed()
        {
            if (graphBinder == null) return;
            Undo.RecordObject(graphBinder, apa.Ht());
            graphBinder.GraphContent = graphBinder.Graph.ToBytes();
        }

        protected override void OnEnableInternal()
        {
            if (!BGRepo.DefaultRepoLoaded) BGRepo.Load();
            base.OnEnableInternal();
            graphBinder = (BGDataBinderGraphGo) target;
            // Paired with the removal in OnDisable so no stale handler stays on the graph.
            graphBinder.Graph.OnAnyChange += Changed;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Graph may be null here, so it is checked before unsubscribing.
            if (graphBinder != null && graphBinder.Graph != null) graphBinder.Graph.OnAnyChange -= Changed;
        }

        protected override void InspectorResult()
        {
            if (graphBinder.Graph == null)
            {
                BGEditorUtility.HelpBox(apa.HU(), MessageType.Error);
                return;
            }

            string error;
            long time;
            // A null result with no error is shown as a placeholder label.
            var result = FindResult(out error, out time);

            EditorGUILayout.LabelField(apa.Hu(), result == null ? apa.GN() : result.ToString());
            if (error != null) BGEditorUtility.HelpBox(error, MessageType.Error);
            else BGEditorUtility.HelpBox(string.Format(apa.HV(), time), MessageType.Info);
        }

        /// <summary>
        /// Runs the graph and measures the run; on success error stays null, while on an exception
        /// the result is null, time stays 0 and error is built from the message.
        /// </summary>
        private object FindResult(out string error, out long time)
        {
            error = null;
            time = 0;

            try
            {
                var stopwatch = Stopwatch.StartNew();
                object ret;
                var context = BGCalcFlowContext.Get();
                try
                {
                    context.CurrentGameObject = graphBinder.gameObject;
                    context.GraphType = BGCalcGraphTypeEnum.View;
                    ret = graphBinder.Graph.Execute(context);
                }
                finally
                {
                    // Returned to the pool even when Execute throws.
                    BGCalcFlowContext.Return(context);
                }

                stopwatch.Stop();
                time = stopwatch.ElapsedMilliseconds;

                return ret;
            }
            catch (Exception e)
            {
                // The failing unit's name is read from the exception's Data; when absent, the
                // message omits it.
                var unit = e.Data[apa.Hv()] as string;
                error = apa.HW() + (unit == null ? apa.Hx() : apa.Hw() + unit + apa.HX()) + e.Message;
                return null;
            }
        }

        protected override void InspectorSource()
        {
            BGEditorUtility.EditorToggle(apa.Hn(), graphBinder.LiveUpdate, delegate(bool v)
            {
                Undo.RecordObject(graphBinder, apa.Gv());
                graphBinder.LiveUpdate = v;
            });

            BGEditorUtility.Horizontal(delegate
            {
                GUILayout.Label(apa.HZ(), BGStyle.Editor_label, GUILayout.Width(EditorGUIUtility.labelWidth));
                int currentIndex;
                // Maps the stored type code to a TypeOptions index, e.g. code 28 gives index 5,
                // the Long entry; any unlisted code falls back to index 4, the Object entry.
                switch (graphBinder.TypeCode)
                {
                    case 3:
                        currentIndex = 0;
                        break;
                    case 2:
                        currentIndex = 1;
                        break;
                    case 4:
                        currentIndex = 2;
                        break;
                    case 5:
                        currentIndex = 3;
                        break;
                    case 28:
                        currentIndex = 5;
                        break;
                    default:
                        currentIndex = 4;
                        break;
                }
                var index = EditorGUILayout.Popup(currentIndex,
                    Array.ConvertAll(TypeOptions, c => c.Name), BGStyle.Editor_MiniPopup);

                if (index != currentIndex)
                {
                    var graph = graphBinder.Graph;
                    if (graph != null)
                    {
                        // Declining the dialog leaves the type unchanged.
                        if (!ConfirmSetResultRemoval(graph, graphBinder)) return;
                    }

                    Undo.RecordObject(graphBinder, apa.Hz());
                    graphBinder.TypeCode = TypeOptions[index].TypeCode;
                    // Target is cleared after the type changes.
                    ClearTarget();
                }
            });
            BGEditorUtility.Horizontal(delegate
            {
                GUILayout.Label(apa.gd(), BGStyle.Editor_label, GUILayout.Width(EditorGUIUtility.labelWidth));
                if (!GUILayout.Button(apa.DS(), BGStyle.Button)) return;
                // A getter is passed so the window re-reads the graph each time and gets null once
                // the binder is gone.
                BGCalcWindow.OpenWindow(
                    new BGCalcGraphViewContext(() => graphBinder == null ? null : graphBinder.Graph,
                        BGCalcTypeCodeRegistry.Get(graphBinder.TypeCode), BGCalcGraphTypeEnum.View));
            });
        }

        /// <summary>
        /// Returns false only if SetResult units exist and the user declines; otherwise records
        /// Undo and removes them, and with none found it removes an empty set without asking.
        /// </summary>
        public static bool ConfirmSetResultRemoval(BGCalcGraph graph, UnityEngine.Object binderToSave)
        {
            var results = graph.FindUnits(c => c is BGCalcUnitSetResult, null);

            if (results.Count > 0 && !BGEditorUtility.Confirm(apa.HY())) return false;

            Undo.RecordObject(binderToSave, apa.Hy());
            graph.RemoveUnits(results);
            return true;
        }

        /// <summary>
        /// No target UI is drawn for this binder.
        /// </summary>
        protected override void InspectorTarget()
        {
        }
    }
}
