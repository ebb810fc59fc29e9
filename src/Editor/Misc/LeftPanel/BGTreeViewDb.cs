/*
 * Shows a tree of folder and object nodes, built lazily on the first Gui call after construction
 * or Reset, from the arrangement returned by treeProvider and the objects returned by
 * modelsProvider. Rebuild registers every folder and object by id, attaches children to parents as
 * the structure entries list them, restores collapsed flags, then orders the roots by the
 * arrangement's Order list and appends the roots it does not list. Adding a folder and toggling a
 * node's collapsed state write into the same BGTreeModelForGui and then call
 * BGSettingsEditor.FireChange. Reset is subscribed to BGSettingsEditor.OnChange, and the
 * rebuilding flag keeps collapse changes made inside Rebuild from being saved back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Tree of database objects (e.g. tables) arranged in user folders. The arrangement (folders, parents, order, collapsed state)
    /// is kept in a BGTreeModelForGui; objects the arrangement does not mention are shown at the root.
    /// </summary>
    public class BGTreeViewDb<T> : BGTreeView<BGTreeViewDbNodeA> where T : BGObjectWithNameI
    {
        /// <summary>
        /// Invoked after a folder is added, if set.
        /// </summary>
        private readonly Action update;
        /// <summary>
        /// Called afresh on each Rebuild, Add and SaveCollapsed; Rebuild and SaveCollapsed handle a
        /// null result.
        /// </summary>
        private readonly Func<BGTreeModelForGui> treeProvider;
        /// <summary>
        /// Objects to show; a null list gives a tree with folders only.
        /// </summary>
        private readonly Func<List<T>> modelsProvider;
        /// <summary>
        /// Optional row drawer; when null, ItemUi falls back to the base class drawing.
        /// </summary>
        private readonly Action<BGTreeViewDbNodeA, GUIStyle, bool> itemUi;
        /// <summary>
        /// False until Rebuild runs; Reset clears it so the next Gui call rebuilds.
        /// </summary>
        private bool built;
        /// <summary>
        /// True only while Rebuild runs; SaveCollapsed returns early while it is set, so collapsed
        /// states restored from the arrangement are not written back.
        /// </summary>
        private bool rebuilding;

        /// <summary>Called after each rebuild of the nodes</summary>
        public Action OnRebuild;

        /// <summary>
        /// Same as the main constructor with the scroll view turned on; note that name is the
        /// fourth argument here and the first there.
        /// </summary>
        public BGTreeViewDb(Action update, Func<BGTreeModelForGui> treeProvider, Func<List<T>> modelsProvider, string name,
            Action<BGTreeViewDbNodeA, GUIStyle, bool> itemUi, Action header) : this(name, update, treeProvider, modelsProvider, itemUi, true, header)
        {
        }

        public BGTreeViewDb(string name, Action update, Func<BGTreeModelForGui> treeProvider, Func<List<T>> modelsProvider,
            Action<BGTreeViewDbNodeA, GUIStyle, bool> itemUi, bool useScrollView, Action header) : base(name)
        {
            this.update = update;
            this.treeProvider = treeProvider;
            this.modelsProvider = modelsProvider;
            this.itemUi = itemUi;
            UseScrollView = useScrollView;
            CustomHeader = header;
            // Collapse toggles go to SaveCollapsed so they persist in the arrangement.
            OnCollapse = SaveCollapsed;
            // Any settings change clears built, so the tree is rebuilt on its next draw.
            BGSettingsEditor.OnChange += Reset;
        }

        public override void Gui()
        {
            // The nodes are built before the base class draws them.
            if (!built) Rebuild();
            base.Gui();
        }

        /// <summary>The nodes are built again on the next Gui call</summary>
        public override void Reset()
        {
            built = false;
        }

        /// <summary>Builds the nodes from the arrangement and the current objects</summary>
        public void Rebuild()
        {
            // Set before the work, so a Rebuild that throws is not repeated on every Gui call.
            built = true;
            rebuilding = true;
            try
            {
                // All tree nodes are created anew; node models compare by type and id, so a model
                // selected before the rebuild still matches its new node.
                Roots.Clear();
                // A missing arrangement is treated as empty, so every object ends up at the root.
                var treeModel = treeProvider() ?? new BGTreeModelForGui();
                var nodes = new Dictionary<string, BGTreeNode<BGTreeViewDbNodeA>>();
                var free = new List<BGTreeNode<BGTreeViewDbNodeA>>();
                // Folders are registered before objects, so if a folder and an object share an id
                // string the folder is kept and the object is dropped, because Register ignores
                // repeated ids.
                foreach (var userNode in treeModel.UserNodes) Register(nodes, free, new BGTreeViewDbNodeFolder(userNode));
                var models = modelsProvider();
                if (models != null)
                {
                    foreach (var model in models) Register(nodes, free, new BGTreeViewDbNodeModel<T>(model));
                }

                foreach (var structureNode in treeModel.Structure)
                {
                    // Structure entries whose id matches no current folder or object are skipped
                    // together with their children list.
                    if (!nodes.TryGetValue(structureNode.Id ?? "", out var parent)) continue;
                    foreach (var childId in structureNode.ChildNodes)
                    {
                        // A child keeps the first parent it gets: a node listed under two entries
                        // stays under the first one processed, and self-links and unknown ids are
                        // skipped.
                        if (childId == null || !nodes.TryGetValue(childId, out var child) || child == parent || child.Parent != null) continue;
                        try
                        {
                            child.Parent = parent;
                        }
                        catch (BGException)
                        {
                            //a circular reference in the stored arrangement: the child stays at the root
                        }
                    }

                    // The stored collapsed flag is applied only to nodes that received children; a
                    // flag stored for an empty folder is ignored.
                    if (parent.HasChildren) parent.Collapsed = structureNode.Collapsed;
                }

                // Only parentless nodes become roots, kept in registration order: folders first,
                // then objects in provider order.
                var rest = free.FindAll(node => node.Parent == null);
                // Roots listed in Order come first; e.g. Order [B, A] with parentless nodes A, B,
                // C gives B, A, C. Ids that are not parentless nodes are skipped, and a repeated
                // id is placed once because its node leaves rest.
                foreach (var id in treeModel.Order)
                {
                    var node = rest.Find(each => each.Model.Id.IsEqual(id));
                    if (node == null) continue;
                    Roots.Add(node);
                    rest.Remove(node);
                }

                Roots.AddRange(rest);
            }
            finally
            {
                rebuilding = false;
            }

            // Runs after the flag is cleared and only when the rebuild finished without throwing.
            OnRebuild?.Invoke();
        }

        /// <summary>Adds a root folder</summary>
        public void Add(string folderName)
        {
            var treeModel = treeProvider();
            // A fresh id string keys the folder, and appending it to Order puts it after the roots
            // already ordered.
            var id = BGId.NewId.ToString();
            treeModel.UserNodes.Add(new BGTreeModelForGui.UserNode {Id = id, Name = folderName});
            treeModel.Order.Add(id);
            // Rebuild runs at once so the folder is in the tree before update and FireChange run.
            Rebuild();
            update?.Invoke();
            BGSettingsEditor.FireChange();
        }

        /// <summary>Selects the node, expanding its parents and scrolling it into view</summary>
        public void SelectAndNavigate(BGTreeViewDbNodeA node)
        {
            // Looks up the tree node whose model equals node by type and id, so a node model kept
            // from before a rebuild still finds its new tree node.
            var treeNode = node == null ? null : Find(model => model == node);
            if (treeNode != null)
            {
                // Every ancestor is expanded first, so the row counted below is visible.
                for (var parent = treeNode.Parent; parent != null; parent = parent.Parent) parent.Collapsed = false;
                if (HeightProvider != null)
                {
                    // Row index times the fixed row height gives the row's top; e.g. with
                    // MinRowHeight 20, row 5 starts at 100.
                    var rowTop = VisibleRow(treeNode) * BGEditorUtility.MinRowHeight;
                    var height = HeightProvider();
                    var position = ScrollView.Position;
                    // Scrolls only when the row starts above the view or ends below it, then puts
                    // the row's bottom at the view's bottom, clamped at 0; e.g. rowTop 300, row
                    // height 20 and view height 200 give scroll y 120.
                    if (rowTop < position.y || rowTop + BGEditorUtility.MinRowHeight > position.y + height)
                        ScrollView.Position = new Vector2(position.x, Mathf.Max(0, rowTop + BGEditorUtility.MinRowHeight - height));
                }
            }

            // The selection is set even when no tree node matches, including to null.
            Selected = node;
        }

        protected override void ItemUi(BGTreeViewDbNodeA node, GUIStyle style, bool isCurrent)
        {
            if (itemUi == null) base.ItemUi(node, style, isCurrent);
            else itemUi(node, style, isCurrent);
        }

        /// <summary>
        /// Creates a tree node for the model keyed by the string form of its id; a later model with
        /// the same id is ignored, so each id maps to one node.
        /// </summary>
        private void Register(Dictionary<string, BGTreeNode<BGTreeViewDbNodeA>> nodes, List<BGTreeNode<BGTreeViewDbNodeA>> free, BGTreeViewDbNodeA model)
        {
            var id = model.Id.ToString();
            if (nodes.ContainsKey(id)) return;
            var node = new BGTreeNode<BGTreeViewDbNodeA>(this, model);
            nodes.Add(id, node);
            free.Add(node);
        }

        /// <summary>
        /// Counts the visible rows above target in draw order across the roots; when target is not
        /// visible, the total count of visible rows is returned.
        /// </summary>
        private int VisibleRow(BGTreeNode<BGTreeViewDbNodeA> target)
        {
            var row = 0;
            foreach (var root in Roots)
            {
                if (CountRowsBefore(root, target, ref row)) return row;
            }

            return row;
        }

        /// <summary>
        /// Depth-first walk that adds one row per visited node, skips the children of collapsed
        /// nodes, and returns true once target is reached; e.g. roots A (expanded, children A1, A2)
        /// and B, target B, gives row 3.
        /// </summary>
        private static bool CountRowsBefore(BGTreeNode<BGTreeViewDbNodeA> node, BGTreeNode<BGTreeViewDbNodeA> target, ref int row)
        {
            if (node == target) return true;
            row++;
            if (node.Collapsed || !node.HasChildren) return false;
            foreach (var child in node.Children)
            {
                if (CountRowsBefore(child, target, ref row)) return true;
            }

            return false;
        }

        private void SaveCollapsed(BGTreeViewDbNodeA node, bool collapsed)
        {
            if (rebuilding) return;
            var treeModel = treeProvider();
            if (treeModel == null) return;
            var id = node.Id.ToString();
            // EnsureInStructure gets a matcher by id and a factory for a new entry with that id;
            // the collapsed flag is set on the entry it returns.
            treeModel.EnsureInStructure(each => string.Equals(each.Id, id), () => new BGTreeModelForGui.StructureNode {Id = id}).Collapsed = collapsed;
            BGSettingsEditor.FireChange();
        }
    }
}
