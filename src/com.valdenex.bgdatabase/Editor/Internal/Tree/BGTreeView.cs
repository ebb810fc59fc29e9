/*
 * Abstract base for an editor tree view. It holds the root nodes, the selected model and the host
 * callbacks, and draws a header followed by the tree body. Gui draws the header and then
 * RenderTree. When both a scroll view and HeightProvider are set, RenderTree renders through a
 * viewport context so only rows within the visible height are laid out; otherwise it lays out
 * every node. Nodes call back into OnGui for each row and into Collapse when they are toggled. A
 * selection change with events enabled ends the current GUI pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// 
    /// Encapsulates tree view functionality
    /// 
    /// </summary>
    /// <typeparam name="T">Tree node model</typeparam>
    public abstract class BGTreeView<T> : BGView where T:BGObjectWithNameI
    {
        /// <summary>
        /// Top-level nodes; a node that is given a parent removes itself from this list.
        /// </summary>
        public readonly List<BGTreeNode<T>> Roots = new List<BGTreeNode<T>>();


        /// <summary>
        /// Raised after OnSelect, and only when OnSelect is set and the selection actually changed
        /// with events enabled.
        /// </summary>
        public event Action SelectionChanged;

        private Texture2D linkTexture;

        
        private readonly string name;



        /// <summary>
        /// Current texture for line (tree row - children) 
        ///
        /// </summary>
        public Texture2D LinkTexture => BGEditorUtility.Texture1X1(ref linkTexture,
            () => BGStyle.GuiSkin == BGGuiSkin.Dark ? new Color(0.77f, 0.77f, 0.77f) : Color.black);

        
        
        
        /// <summary>
        /// Host callbacks; OnAdd and OnDelete also decide whether the header shows the add and
        /// delete buttons.
        /// </summary>
        public Action OnAdd;
        public Action<T> OnDelete;
        public Action<T> OnSelect;
        public Action<T, bool> OnCollapse;

        public Action CustomHeader;

        /// <summary>
        /// Supplies the visible height in pixels; when it is null, RenderTree draws every row
        /// instead of only the viewport.
        /// </summary>
        public Func<int> HeightProvider;
        
        /// <summary>
        /// Action that triggers at the end of the header
        /// </summary>
        public Action CustomHeaderAction;

        /// <summary>
        /// Currently selected object
        /// </summary>
        protected T selected;

        /// <summary>
        /// Selected object
        /// </summary>
        public T Selected
        {
            get => selected;
            set => SetSelected(value, true);
        }
        protected virtual internal void SetSelected(T value, bool fireEvents)
        {
            // Comparison uses the model's Equals, so assigning an equal value again fires no
            // events.
            var startFire = !Equals(selected, value);
            
            selected = value;
            if (startFire && fireEvents && OnSelect != null)
            {
                OnSelect(selected);
                SelectionChanged?.Invoke();

                // ExitGUI throws to end the current IMGUI pass, so nothing after the selection
                // change is laid out in this frame.
                GUIUtility.ExitGUI();
            }
        }
        
        
        //---

        /// <summary>
        /// Scroll view, that wraps tree content
        /// </summary>
        private readonly BGScrollView scroll = new BGScrollView();

        /// <summary>
        /// Wrap tree with scroll view?
        /// </summary>
        public bool UseScrollView = true;





        /// <summary>
        /// Current position of the visible area
        /// </summary>
        private Vector2 position;

        /// <summary>
        /// Scroll View
        /// </summary>
        public BGScrollView ScrollView => scroll;

        protected BGTreeView(string name)
        {
            this.name = name;
        }

        public void ForEachRoot(Action<BGTreeNode<T>> action, Predicate<BGTreeNode<T>> filter = null)
        {
            // Walking backwards means that removing the current root inside the action skips no
            // remaining root.
            for (var i = Roots.Count - 1; i >= 0; i--)
            {
                var node = Roots[i];
                if (filter == null || filter(node)) action(node);
            }
        }

        public void ForEachNode(Action<BGTreeNode<T>> action, Predicate<BGTreeNode<T>> filter = null)
        {
            var i1 = Roots.Count - 1;
            for (var i = i1; i >= 0; i--)
            {
                var node = Roots[i];
                ForEachNode(node, action, filter);
            }
        }

        private static void ForEachNode(BGTreeNode<T> node, Action<BGTreeNode<T>> action,
            Predicate<BGTreeNode<T>> filter)
        {
            // The traversal is pre-order. The filter only gates the action, so the children of a
            // rejected node are still visited.
            if (filter == null || filter(node)) action(node);
            if (node.HasChildren)
                foreach (var child in node.Children)
                    ForEachNode(child, action, filter);
        }

        public BGTreeNode<T> Find(Predicate<T> func)
        {
            // Select is lazy, so the search stops at the first match: roots are taken in list
            // order and each is searched depth-first.
            return Roots.Select(c => c.Find(func))
                .Where(node => node != null)
                .FirstOrDefault();
        }


        public override void Gui()
        {
            //header
            if (CustomHeader != null)
                CustomHeader();
            else
                BGEditorUtility.Horizontal(() => CommonHeader());

            //tree - body
            if (UseScrollView)
                scroll.Gui(RenderTree, false, false);
            else
                RenderTree();
        }

        private void RenderTree()
        {
            if (UseScrollView && HeightProvider != null)
            {
                //getting scroll view position only on Layout event
                if (BGEditorUtility.EventIsLayout) position = scroll.Position;

                // The scroll position is read only on Layout, so Layout and Repaint compute the
                // same offset. Example: with a row height of 20, a scroll of 45 gives an offset of
                // 2 rows; anything under one row gives 0.
                var offset = position.y < BGEditorUtility.MinRowHeight
                    ? 0
                    : (int) Mathf.Floor(position.y / BGEditorUtility.MinRowHeight);
                // Rounds up the rows that fit in the visible height. For example, a height of 100
                // with rows of 20 gives 5, so the viewport limit becomes offset plus 5.
                var limit = (int) Mathf.Ceil(HeightProvider() / (float) BGEditorUtility.MinRowHeight);

                //time to figure out what to render
                var context = new BGTreeRenderViewportContext(offset, limit + offset,
                    offset == 0 ? BGTreeRenderViewportContext.ViewPortState.ShowingData :
                    BGTreeRenderViewportContext.ViewPortState.Header);

                //data
                foreach (var node in Roots)
                    node.OnGui(context);

                // Reserves the height of the rows past the viewport, so the scrollbar still
                // reflects the whole tree.
                if (context.viewPortFooter > 0) GUILayout.Space(context.viewPortFooter * BGEditorUtility.MinRowHeight);

                context.Complete();
            }
            else
            {
                // Without a viewport, every node is laid out, and the context only numbers rows
                // for the alternating styles.
                var context = new BGTreeRenderContext();

                //data
                foreach (var node in Roots)
                    node.OnGui(context);
            }
        }

        /// <summary>
        /// A node's Collapsed setter calls this only when its flag actually changes.
        /// </summary>
        internal void Collapse(BGTreeNode<T> node, bool collapsed)
        {
            OnCollapse?.Invoke(node.Model, collapsed);
        }

        public void OnGui(BGTreeRenderContext context, T obj)
        {
            //current
            var current = Equals(Selected, obj);

            // The selected row takes the selected style; other rows alternate between two cell
            // styles by the parity of the row counter.
            var style = current ? BGStyle.CellSelected : context.CurrentRow % 2 == 0 ? BGStyle.Cell : BGStyle.Cell2;

            //row ui
            ItemUi(obj, style, current);

            //handle select
            var @event = Event.current;
            if (@event.type != EventType.MouseDown) return;
            // GetLastRect is the rect of the last control laid out by ItemUi, so a click selects
            // the row only when it lands inside that control.
            if (GUILayoutUtility.GetLastRect().Contains(@event.mousePosition)) Selected = obj;
        }

        protected virtual void ItemUi(T node, GUIStyle style, bool isCurrent)
        {
            // The default row is one label at the minimum row height, which the viewport
            // arithmetic assumes for every row.
            GUILayout.Label(node.Name, style, GUILayout.Height(BGEditorUtility.MinRowHeight));
        }

        private void CommonHeader()
        {
            if (OnAdd != null && GUILayout.Button("", BGStyle.ButtonAdd, BGEditorUtility.OptionsMinRect))
            {
                OnAdd();
                // Drops keyboard focus and ends the pass, so the next frame lays the tree out
                // again with the added item.
                GUIUtility.keyboardControl = 0;
                GUIUtility.ExitGUI();
            }

            GUILayout.Label(name, BGStyle.CellHeader, GUILayout.Height(BGEditorUtility.MinRowHeight));

            if (OnDelete != null && GUILayout.Button("", BGStyle.ButtonDelete, BGEditorUtility.OptionsMinRect))
            {
                BGEditorUtility.ExitIf(selected == null, "Can't delete, nothing is selected");
                OnDelete(selected);
            }

            if (CustomHeaderAction != null)
                CustomHeaderAction();
        }
    }
}
