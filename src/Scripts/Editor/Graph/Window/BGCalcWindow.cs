/*
 * An editor window hosting a graph view for one calc graph. OpenWindow rejects a null context or
 * graph, gets or creates the window and runs Init. Init subscribes the optional change callback to
 * the graph's OnAnyChange, then rebuilds the root with a new graph view and a background. The
 * static LastGraph and OnChange hold a single subscription, which is removed before each Init and
 * on disable. OnGUI re-initializes when the context's graph is replaced and shows an obsolete
 * label when the graph becomes null.
 */
using System;
using JetBrains.Annotations;
using UnityEditor;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCalcWindow : EditorWindow
    {
        public static BGCalcWindow LastWindow;
        /// <summary>
        /// These fields are static and shared by every instance of this window, so only one graph
        /// subscription is tracked at a time.
        /// </summary>
        private static Action OnChange;
        private static BGCalcGraph LastGraph;

        private BGCalcGraphView graphView;
        private BGCalcGraphViewContext context;
        private bool invalidContent;

        public static void OpenWindow(BGCalcGraphViewContext context, Action onChange = null)
        {
            if (context?.Graph == null)
            {
                BGEditorUtility.ShowInfo(BGDBMesseges.BGEDB_NULL_PARAM, true);
                return;
            }

            // GetWindow returns the already open instance if there is one, so a second call
            // re-initializes it with the new context.
            var window = GetWindow<BGCalcWindow>();
            window.Init(context, onChange);
            window.Show();
        }

        private void OnEnable()
        {
            // The window starts in the obsolete state, and Init clears the flag once a context is
            // supplied.
            MarkWindowObsolete();
        }

        private void OnFocus()
        {
            LastWindow = this;
        }

        private void OnDisable()
        {
            Release();
            CleanListener();
            if (LastWindow == this) LastWindow = null;
        }

        private void Init(BGCalcGraphViewContext ctx, [CanBeNull] Action onChange = null)
        {
            // The previous subscription is removed before LastGraph and OnChange are overwritten;
            // otherwise it could no longer be unsubscribed.
            CleanListener();
            
            invalidContent = false;
            context = ctx;
            LastGraph = ctx.Graph;
            OnChange = onChange;
            if (onChange != null) LastGraph.OnAnyChange += OnChange;

            titleContent = new GUIContent(BGDBMesseges.Title);

            rootVisualElement.Clear();
            Release();

            graphView = new BGCalcGraphView(context);
            rootVisualElement.Add(graphView);
            graphView.StretchToParentSize();

            // The view is shifted so that the start node appears at 20% of the window's width and
            // height. For example, with the node at (500, 300) and a 1000 by 600 window, the
            // translation is (-300, -180).
            var translation = new Vector3(
                -graphView.StartNode.Unit.Position.x + position.width * 0.2f,
                -graphView.StartNode.Unit.Position.y + position.height * 0.2f, 0);
            graphView.viewTransform.position = translation;

            var background = new BGGraphBackground(new Color(1f, 1f, 1f, .1f), new Color(1f, 1f, 1f, .1f), new Color32(32, 32, 32, 255) , 100);
            graphView.Add(background);
            // SendToBack places the background behind the graph view's other elements.
            background.SendToBack();

            rootVisualElement.MarkDirtyRepaint();
        }

        private static void CleanListener()
        {
            if (OnChange!=null && LastGraph!=null) LastGraph.OnAnyChange -= OnChange;
        }

        private void OnGUI()
        {
            // Once marked obsolete, the window stops checking the context; only a new Init clears
            // the flag.
            if (invalidContent) return;
            if (graphView?.Graph != null && context != null)
            {
                var contextGraph = context.Graph;
                if (contextGraph == null) MarkWindowObsolete();
                else if (graphView.Graph != contextGraph)
                {
                    // Re-initializing passes no callback, so OnChange becomes null and the earlier
                    // change listener is dropped after CleanListener removes it.
                    Init(context);
                }
            }
        }

        private void Release()
        {
            graphView?.Release();
        }

        private void MarkWindowObsolete()
        {
            invalidContent = true;

            rootVisualElement.Clear();
            var label = new Label(BGDBMesseges.BGEDB_ST_DEL_CALC_MODEL)
                {style = {color = new StyleColor(Color.red), fontSize = new StyleLength(22)}};
            rootVisualElement.Add(label);

            rootVisualElement.MarkDirtyRepaint();
        }
    }
}
