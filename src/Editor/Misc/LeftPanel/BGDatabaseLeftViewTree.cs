/*
 * Builds the tree-mode view of the database's tables in the editor's left panel and keeps its
 * selection in step with the rest of the window. The constructor wires a nested TreeGui with
 * callbacks. Selecting a node passes the table, or null for a folder, to onSelect. Each rebuild
 * tags model nodes with an upper-cased meta type name, which Display then draws. Calculate
 * rebuilds only in Tree view mode, To and From save and restore the selected table id through
 * BGRepoGuiState, and TreeGui adds arrow-key navigation.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGDatabaseLeftViewTree
    {
        public BGTreeViewDb<BGMetaEntity> Tree => tree;
        private readonly Action update;
        private readonly Action<BGMetaEntity> onSelect;
        private readonly Func<BGMetaEntity> currentMetaProvider;
        private readonly Action<BGId> setRight;
        private readonly BGTreeViewDb<BGMetaEntity> tree;
        private readonly Func<BGMetaListViewModel> viewModelProvider;


        public BGDatabaseLeftViewTree(Action update, Action<BGMetaEntity> onSelect, Func<BGMetaEntity> currentMetaProvider, Action<BGId> setRight, Func<BGMetaListViewModel> viewModelProvider)
        {
            this.update = update;
            this.onSelect = onSelect;
            this.currentMetaProvider = currentMetaProvider;
            this.setRight = setRight;
            this.viewModelProvider = viewModelProvider;
            //build tree
            tree = new TreeGui(update, viewModelProvider, Display)
            {
                HeightProvider = () => (int) BGRepoWindow.Instance.position.height,
                OnSelect = c => {
                    // A null or folder selection clears the table selection; any node that is
                    // neither a folder nor a table model node throws.
                    if (c == null || c is BGTreeViewDbNodeFolder) onSelect(null);
                    else
                    {
                        //model node
                        var modelNode = c as BGTreeViewDbNodeModel<BGMetaEntity>;
                        if (modelNode != null) onSelect(modelNode.Model);
                        else throw new ArgumentOutOfRangeException();
                    }
                },
                OnRebuild = () => tree.ForEachNode(c => {
                    //model node
                    var modelNode = c.Model as BGTreeViewDbNodeModel<BGMetaEntity>;
                    if (modelNode == null) return;
                    // The upper-cased type name is cached in UserData, and Display reads it back
                    // with a string cast, so labels depend on a rebuild having run first.
                    c.Model.UserData = BGMetaManagerA.GetManager(modelNode.Model.GetType()).MetaTypeName.ToUpper();
                }
                )
            };
        }

        public void Calculate()
        {
            //strange, but doing every time for nested meta update
            var model = BGSettingsEditor.Model.MetaListViewModelActiveModel;
            // With no active list model, or a view mode other than Tree, neither the rebuild nor
            // the repaint happens.
            if (model == null || model.ViewMode != BGSettingsEditorModel.ViewModeEnum.Tree) return;

            tree.Rebuild();
            // Repaints the window so the rebuilt nodes appear without waiting for another input
            // event.
            BGRepoWindow.RepaintInstance();
        }
        

        private void Display(BGTreeViewDbNodeA c, GUIStyle style, bool foldout)
        {
            // Folders are drawn with a tab prefix and the folder type label, table nodes with
            // their name and cached type label; any other node type throws.
            switch (c)
            {
                //additional folders
                case BGTreeViewDbNodeFolder folder:
                    GUILayout.Label(I.Tab() + folder.Name, style, GUILayout.Height(BGEditorUtility.MinRowHeight));
                    BGListViewMeta.DrawMetaType(I.FOLDER(), foldout);
                    return;
                //model node
                case BGTreeViewDbNodeModel<BGMetaEntity> modelNode:
                    GUILayout.Label(modelNode.Model.Name, style, GUILayout.Height(BGEditorUtility.MinRowHeight));
                    BGListViewMeta.DrawMetaType((string) c.UserData, foldout);
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A null argument returns at once without touching the tree. If no node holds the table,
        /// SelectAndNavigate receives null. ExitGUIException, Unity's signal to abort the current
        /// GUI pass, is swallowed here, so the method returns true in every case.
        /// </summary>
        public bool Select(BGMetaEntity metaToSelect)
        {
            if (metaToSelect == null) return true;

            var node = tree.Find(c => c is BGTreeViewDbNodeModel<BGMetaEntity> modelNode && Equals(modelNode.Model, metaToSelect));
            try
            {
                tree.SelectAndNavigate(node?.Model);
            }
            catch (ExitGUIException)
            {
            }
            return true;
        }

        public void Reset()
        {
            if (tree == null) return;

            // The selected node's id goes to setRight before the tree state is cleared, because
            // Reset would lose it.
            if (tree.Selected != null) setRight(tree.Selected.Id);
            tree.Reset();
        }

        public void To(BGRepoGuiState state)
        {
            if (tree == null) return;

            var selected = tree.Selected;
            // Stores the selected id as a string, or null when nothing is selected.
            state.DatabaseCurrentMetaId = selected!=null ? selected .Id.ToString() :null;
        }
        public void From(BGRepoGuiState state)
        {
            if (tree == null) return;

            // An empty id restores nothing, and an id with no matching table node leaves the
            // current selection unchanged.
            var id = state.GetId(state.DatabaseCurrentMetaId);

            try
            {
                if (!id.IsEmpty)
                {
                    var node = tree.Find(c => c is BGTreeViewDbNodeModel<BGMetaEntity> modelNode && modelNode.Model.Id == id);
                    if (node != null) tree.Selected = node.Model;
                }
            }
            catch (ExitGUIException)
            {
            }
        }
        
        private class TreeGui : BGTreeViewDb<BGMetaEntity>
        {
            /// <summary>
            /// Arrow keys are handled only after the base tree draws, only while a node is selected
            /// and no control holds keyboard focus, and only with no Ctrl, Shift or Alt held.
            /// </summary>
            public override void Gui()
            {
                base.Gui();

                var current = Event.current;
                if (Selected == null || current.type != EventType.KeyDown || GUIUtility.keyboardControl != 0 || current.control || current.shift || current.alt) return;

                switch (current.keyCode)
                {
                    case KeyCode.UpArrow:
                        UpData();
                        break;
                    case KeyCode.DownArrow:
                        DownData();
                        break;
                    case KeyCode.LeftArrow:
                        Left();
                        break;
                    case KeyCode.RightArrow:
                        Right();
                        break;
                }
            }

            private void Left()
            {
                var node = Find(c => c == Selected);
                if (node == null) return;

                // Left only collapses an expanded node that has children; it never moves the
                // selection to the parent.
                if (node.Collapsed == false && node.HasChildren)
                {
                    node.Collapsed = true;
                    BGEditorUtility.ExitGui();
                }
            }

            private void Right()
            {
                var node = Find(c => c == Selected);
                if (node == null) return;

                // Right only expands a collapsed node that has children; it never moves into the
                // first child.
                if (node.Collapsed && node.HasChildren)
                {
                    node.Collapsed = false;
                    BGEditorUtility.ExitGui();
                }
            }

            private void UpData()
            {
                var node = Find(c => c == Selected);
                if (node == null) return;

                // Works within the node's own sibling list: the roots for a top-level node,
                // otherwise its parent's children.
                var nodes = node.Parent == null ? Roots : node.Parent.Children;
                var index = nodes.FindIndex(c => c == node);
                if (index == -1) return;

                // At the first sibling, Up moves to the parent, and at the first root it wraps to
                // the last root itself rather than to that root's deepest child. Example: with
                // roots [A, B], Up from A selects B.
                if (index == 0)
                {
                    var prev = node.Parent ?? Roots[Roots.Count - 1];
                    SelectAndNavigate(prev.Model);
                    return;
                }

                var prevNode = nodes[index - 1];
                var counter = 0;
                // Descends to the last visible descendant of the previous sibling, as a flattened
                // list would show it; the counter caps the descent at 1000 steps.
                while (prevNode.Collapsed == false && prevNode.HasChildren && counter++ < 1000)
                {
                    var children = prevNode.Children;
                    prevNode = children[children.Count - 1];
                }

                SelectAndNavigate(prevNode.Model);
            }

            private void DownData()
            {
                var node = Find(c => c == Selected);
                if (node == null) return;

                var nodes = node.Parent == null ? Roots : node.Parent.Children;
                var index = nodes.FindIndex(c => c == node);

                if (index == -1) return;

                // An expanded node with children moves down into its first child before any
                // sibling is tried.
                if (node.Collapsed == false && node.HasChildren)
                {
                    SelectAndNavigate(node.Children[0].Model);
                    return;
                }

                if (index < nodes.Count - 1)
                {
                    SelectAndNavigate(nodes[index + 1].Model);
                    return;
                }

                BGTreeNode<BGTreeViewDbNodeA> neNode = null;
                var parent = node;
                var counter = 0;
                // Climbs the ancestors until one has a next sibling. Example: X is the last child
                // of C, C is the last child of root R, and S follows R. No ancestor yields neNode,
                // so the loop ends with parent = R and the code below selects S.
                while (parent.Parent != null && counter++ < 1000)
                {
                    var parentIndex = parent.Parent.Children.FindIndex(c => c == parent);
                    if (parentIndex < parent.Parent.Children.Count - 1)
                    {
                        neNode = parent.Parent.Children[parentIndex + 1];
                        break;
                    }
                    else parent = parent.Parent;
                }

                if (neNode != null)
                {
                    SelectAndNavigate(neNode.Model);
                    return;
                }


                var rootIndex = Roots.FindIndex(c => c == parent);
                if (rootIndex == -1) return;
                // Moving down past the last root wraps to the first root.
                SelectAndNavigate(rootIndex == Roots.Count - 1 ? Roots[0].Model : Roots[rootIndex + 1].Model);
            }

            /// <summary>
            /// Supplies the tree state from the active list model, uses every meta except nested
            /// ones as table nodes, and passes the drawing and header callbacks to the base tree.
            /// </summary>
            public TreeGui(Action update, Func<BGMetaListViewModel> viewModelProvider, Action<BGTreeViewDbNodeA, GUIStyle, bool> display) : base(update,
                //trees
                () => BGSettingsEditor.Model.MetaListViewModelActiveModel.Tree, () => BGRepo.I.FindMetas(null, c => !(c is BGMetaNestedContract)), null, display, () => BGListViewMeta.Header(update, viewModelProvider))
            {
            }
        }
    }
}
