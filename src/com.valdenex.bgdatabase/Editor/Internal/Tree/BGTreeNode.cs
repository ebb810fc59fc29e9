using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Instance of the node in the tree
    /// </summary>
    /// <typeparam name="T">Type of model behind the node</typeparam>
    public sealed class BGTreeNode<T> where T : BGObjectWithNameI
    {
        /// <summary>
        /// Max depth
        /// </summary>
        private const int MaxLevel = 1024;

        private BGTreeNode<T> parent;

        /// <summary>
        /// If true -> children are not visible
        /// </summary>
        private bool collapsed;

        /// <summary>
        /// All children nodes
        /// </summary>
        private List<BGTreeNode<T>> children;

        /// <summary>
        /// Tree that contains this node
        /// </summary>
        private readonly BGTreeView<T> tree;

        /// <summary>
        /// Model for this node
        /// </summary>
        private readonly T model;

        private bool doExitGui;


        //---

        /// <summary>
        /// Expand(true)/Collapse(false) this node
        /// </summary>
        public bool Collapsed
        {
            get => collapsed;
            set
            {
                // Returns early on the same value, so tree.Collapse and its OnCollapse callback
                // fire only on a real change.
                if (collapsed == value) return;
                collapsed = value;
                tree.Collapse(this, value);
            }
        }

        /// <summary>
        /// Sub nodes
        /// </summary>
        public List<BGTreeNode<T>> Children { get => children; private set => children = value; }

        /// <summary>
        /// Tree that contains this node
        /// </summary>
        public BGTreeView<T> Tree => tree;

        /// <summary>
        /// Does this node have sub-nodes?
        /// </summary>
        public bool HasChildren => !BGUtil.IsEmpty(Children);


        /// <summary>
        /// Model for this node
        /// </summary>
        public T Model => model;


        /// <summary>
        /// Number of children withing the tree that are visible
        /// </summary>
        public int VisibleChildrenCount => VisibleChildrenCountI(this);

        /// <summary>
        /// Parent node
        /// </summary>
        public BGTreeNode<T> Parent
        {
            get => parent;
            set
            {
                if (parent == value) return;

                //forbid setting parent, which could create circular references
                var p = value;
                var level = 0;
                // Walks up from the new parent. Reaching this node would create a cycle. More than
                // MaxLevel (1024) ancestors is rejected as too deep.
                while (p != null)
                {
                    if (p == this) throw new BGException("Circular reference");
                    if (level > MaxLevel) throw new BGException("Too many nesting levels (cannot have more than " + level);
                    p = p.Parent;
                    level++;
                }

                // The node is detached from its old parent before it is attached to the new one,
                // so it is never listed under two parents.
                if (parent != null && parent.Children != null)
                    parent.Children.Remove(this);
                parent = value;
                // Setting null only detaches the node from its old parent; Roots is left
                // unchanged.
                if (parent == null) return;

                //remove from roots
                if (Tree.Roots.Contains(this))
                    Tree.Roots.Remove(this);

                //set our node to this
                var parentP = parent;
                if (parentP.Children == null)
                    parentP.Children = new List<BGTreeNode<T>>();

                //if child is not presented -> add
                if (!parent.Children.Contains(this)) parent.Children.Add(this);
            }
        }


   
        //---

        /// <summary>
        /// How deep this node is
        /// </summary>
        private int Lvl
        {
            get
            {
                // Computed recursively on every call: a root is 0 and its child is 1. It throws
                // once the depth passes MaxLevel.
                if (Parent == null) return 0;
                var parent = Parent.Lvl;
                if (parent > MaxLevel) throw new BGException("Too many nesting levels (cannot have more than " + parent);
                return parent + 1;
            }
        }


        //--


        /// <summary>
        /// Create node
        /// </summary>
        /// <param name="tree">tree this node should be a part of</param>
        /// <param name="model">model for the node</param>
        public BGTreeNode(BGTreeView<T> tree, T model)
        {
            this.tree = tree ?? throw new BGException("Tree cannot be null");
            this.model = model;
        }

        /// <summary>
        /// Set collapse/expand flag (whole branch)
        /// </summary>
        /// <param name="collapsed">true/false</param>
        /// <param name="recursive">if true - affect all sub nodes as well</param>
        public void ExpandCollapsed(bool collapsed, bool recursive)
        {
            Collapsed = collapsed;
            // Every node in the branch goes through the Collapsed setter, so OnCollapse fires only
            // for nodes whose state changes.
            if (recursive) ForEachChild(n => n.ExpandCollapsed(collapsed, true));
        }

        /// <summary>
        /// Perform action on all direct sub nodes (not recursive)
        /// </summary>
        /// <param name="action">action to perform</param>
        private void ForEachChild(Action<BGTreeNode<T>> action)
        {
            if (BGUtil.IsEmpty(Children)) return;
            foreach (var child in Children)
                action(child);
        }


        /// <summary>
        /// Search for a node in all children(recursive)
        /// </summary>
        /// <param name="func">search lambda expression</param>
        /// <returns>first node in all children that matches search criteria (or null) </returns>
        public BGTreeNode<T> Find(Predicate<T> func)
        {
            //if it is this object
            if (func(Model)) return this;
            
            //no children -> nothing was found
            var ch = Children;
            // Depth-first, self before children. Select is lazy, so the search stops at the first
            // match.
            if (ch == null) return null;
            
            //pass it to children
            return ch.Select(c => c.Find(func))
                .Where(node => node != null)
                .FirstOrDefault();
        }

        /// <summary>
        /// Expand/Collapse icon
        /// </summary>
        /// <returns>texture</returns>
        private Texture2D GetOpenCloseTexture()
        {
            if (!HasChildren) return BGBinaryResources.BGTreeNodeLeaf.Texture;
            if (Collapsed) return BGBinaryResources.BGTreeNodeCollapsed.Texture;
            return BGBinaryResources.BGTreeNodeExpanded.Texture;
        }


        /// <summary>
        /// Number of children withing the tree that are visible
        /// </summary>
        private static int VisibleChildrenCountI(BGTreeNode<T> node)
        {
            // A collapsed node adds nothing. Otherwise each visible descendant counts once, e.g. 2
            // expanded children with 1 child each gives 4.
            if (node.Collapsed) return 0;
            var ch = node.Children;
            if (BGUtil.IsEmpty(ch)) return 0;

            var count = 0;
            foreach (var childNode in ch)
            {
                count++;
                count += VisibleChildrenCountI(childNode);
            }

            return count;
        }

        /// <summary>
        /// Call in OnGui
        /// </summary>
        /// <param name="context">current context</param>
        /// <returns>width/height</returns>
        public Vector2 OnGui(BGTreeRenderContext context)
        {
            EndGui();
            // Incremented before this row is drawn; the tree uses its parity to pick the
            // alternating cell style.
            context.CurrentRow++;

            var size = Vector2.zero;
            var pos = Vector2.zero;

            //expand/collapse icon
            var style = GetOpenCloseTexture();

            var lvl = Lvl;
            
            BGEditorUtility.Horizontal(() =>
            {
                //indentation
                GUILayout.Space(8 + 10 * (lvl + 1));
                // The last rect here is the indentation space (8 + 10*(lvl+1), e.g. 18 for a root,
                // 28 for its child); its position anchors the connector line.
                pos = GUILayoutUtility.GetLastRect().position;

                if (HasChildren)
                    if (GUILayout.Button(style,BGStyle.ButtonInvisible, GUILayout.Width(style.width))) ExpandCollapsed(!Collapsed, false);
                
                //node ui
                Tree.OnGui(context, model);
                size = GUILayoutUtility.GetLastRect().size;
            });

            if (HasChildren) size.x -= style.width;


            //if node without children or it is collapsed - no more
            if (!HasChildren || Collapsed) return size;

            //row to children
            var linkTexture = Tree.LinkTexture;
            
            //setting links
            var x = pos.x - 9;
            // The connector starts 9px left of the indentation end and 6px below the row top.
            var y = pos.y + 6;
            
            Vector2 lastPosition = Vector2.zero;

            //render children
            BGEditorUtility.Vertical(() =>
            {
                foreach (var child in Children)
                {
                    child.OnGui(context);
                }
                // Position of the last rect laid out by the children; the vertical connector ends
                // there.
                lastPosition = GUILayoutUtility.GetLastRect().position;
            });
            
            //vertical bar
            if (BGEditorUtility.EventIsRepaint)
            {
                // Drawn only on Repaint, because rects taken during Layout do not yet hold real
                // positions.
                GUI.DrawTexture(new Rect(x, y, 1, lastPosition.y - y), linkTexture);
            }

            return size;
        }

 
        /// <summary>
        /// Call in OnGui (renders only the rows within the visible area)
        /// </summary>
        /// <param name="context">current viewport context</param>
        public void OnGui(BGTreeRenderViewportContext context)
        {
            //render expand/collapse icon + node UI (hidden)
            var linkTexture = Tree.LinkTexture;
            EndGui();
            var style = GetOpenCloseTexture();
            var lvl = Lvl;
            
            
            //node position on screen
            context.ProcessNode(this);
            // Rows outside the viewport are still walked and counted, but their controls are not
            // laid out.
            var showingData = context.state == BGTreeRenderViewportContext.ViewPortState.ShowingData;

            
            //setting links
            var currentRow = context.CurrentRow;
            var x = 8 + 10 * (lvl + 1);
            
            if (showingData)
            {
                //while rendering data
                BGEditorUtility.Horizontal(() =>
                {
                    //indentation
                    GUILayout.Space(x);

                    if (HasChildren)
                        if (GUILayout.Button(style,BGStyle.ButtonInvisible, GUILayout.Width(style.width))) ExpandCollapsed(!Collapsed, false);
                    
                    //node ui
                    Tree.OnGui(context, model);
                });
                
            }
            
            // Counted whether drawn or not, so row indices stay absolute and the header and footer
            // spacers line up.
            context.CurrentRow++;            
            
            //if node without children or it is collapsed - no more
            if (!HasChildren || Collapsed) return;
            
            float xLink = x;
            // Hidden rows have no layout rects, so y comes from the row index: row 3 is at
            // 3*MinRowHeight.
            float yLink = currentRow*BGEditorUtility.MinRowHeight;


            float xLine = xLink - 9;
            float yLine = yLink + BGEditorUtility.MinRowHeight - 6;
            
            int lastRow = 0;
            
            //children
            foreach (var child in Children)
            {
                // Holds the row where the last direct child starts, so the line stops at that
                // child and not at its descendants.
                lastRow = context.CurrentRow;
                child.OnGui(context);
            }
            
            if (BGEditorUtility.EventIsRepaint)
            {
                // visibleEnd of -1 means the end of the view has not been reached yet. afterAll
                // covers a parent above the view whose last child is below it: neither end is
                // visible, but the line crosses the whole view.
                var childrenVisible = context.visibleStart <= lastRow && (lastRow < context.visibleEnd || context.visibleEnd==-1);
                var afterAll = context.visibleStart > currentRow && lastRow >= context.visibleEnd;
                //render line
                if (showingData || childrenVisible || afterAll) 
                    GUI.DrawTexture(new Rect(xLine, yLine, 1, (lastRow-currentRow)*BGEditorUtility.MinRowHeight - 5), linkTexture);
            }
        }
        
        
        private void EndGui()
        {
            // Acts only on Repaint, and at most once per request because the flag is cleared
            // first.
            if (!doExitGui || !BGEditorUtility.EventIsRepaint) return;
            doExitGui = false;
            Event.current.Use();
	
            BGEditorUtility.ExitGui();
        }
        
        //--

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this,obj)) return true;
            if (obj.GetType() != GetType()) return false;
            // Nodes are equal when their models are equal. This affects Contains/Remove on
            // Children and Roots.
            return EqualityComparer<T>.Default.Equals(model, ((BGTreeNode<T>) obj).model);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(model);
        }
        
    }
}
