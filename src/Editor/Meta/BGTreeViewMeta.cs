/*
 * Builds a tree of database metadata and draws one row per node. Rebuild gathers meta entities
 * (through the optional filter) and, if enabled, views, sorts them by name when the global order
 * is alphabetical, makes each a root, optionally hangs the entity fields under their roots, and
 * finally lets every meta manager post-process the tree. ItemUi draws the name and a type icon on
 * repaint. On other events, when a KeysNavigationSelect callback is configured, it turns arrow
 * keys into either collapse and expand or a neighbour node whose model is passed to the callback.
 * A static list serves as a scratch buffer during Rebuild.
 */
using layout=BansheeGz.BGDatabase.Editor.BGEditorUtility;
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTreeViewMeta : BGTreeView<BGMetaObject>
    {
        /// <summary>
        /// Options read by Rebuild and ItemUi; a null config given to the constructor is replaced
        /// by one with every option off.
        /// </summary>
        public class TreeConfig //has public to be possible to be configured
        {
            public bool IncludeFields;
            public Predicate<BGField> fieldFilter;
            public Predicate<BGMetaEntity> metaFilter;
            public bool IncludeViews;
            public Action<BGMetaObject> KeysNavigationSelect; //be set to enable keys navigations
        }

        private TreeConfig config;
        /// <summary>
        /// Fixed row height applied to every node label.
        /// </summary>
        private readonly GUILayoutOption[] defaultLayout = {GUILayout.Height(BGEditorUtility.MinRowHeight)};

        public BGTreeViewMeta(TreeConfig config) : base(BGEditorUtility.MetaIcon)
        {
            this.config = config ?? new TreeConfig();
            // The tree is built immediately, so it is populated as soon as construction ends if
            // the repository is ready.
            Rebuild();
        }

        public void Rebuild()
        {
            // If the repository is not ready, the existing nodes are kept unchanged.
            if (!BGRepo.Ok) return;

            Roots.Clear();
            list.Clear();
            BGRepo.I.ForEachMeta(each => list.Add(each), config.metaFilter);
            if (config.IncludeViews)
            {
                BGRepo.I.ForEachView(each => list.Add(each));
            }

            // Ordinal comparison is case-sensitive, so for example "Zeta" sorts before "alpha".
            if (BGSettingsEditor.Model.MetasOrder == BGSettingsEditorModel.MetaOrderEnum.Alphabetical) list.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.Ordinal));

            foreach (var entity in list)
            {
                Roots.Add(new BGTreeNode<BGMetaObject>(this, entity));
            }
            // The buffer is static and shared by all instances, so it is emptied again once the
            // roots are built.
            list.Clear();
            if (config.IncludeFields)
            {
                ForEachRoot(root =>
                {
                    var entity = root.Model as BGMetaEntity;
                    if (entity == null) return;
                    entity.ForEachField(field =>
                    {
                        // The node is not added to any collection here; assigning Parent is the
                        // only link made to root.
                        var node = new BGTreeNode<BGMetaObject>(this, field) {Parent = root};
                    }, config.fieldFilter);
                });
            }
            //custom model
            BGMetaManagerA.ForEachManager(metaManagerA => metaManagerA.PostProcess(this));
        }

        protected override void ItemUi(BGMetaObject meta, GUIStyle style, bool isCurrent)
        {
            GUILayout.Label(meta.Name, style, defaultLayout);
            if (BGEditorUtility.EventIsRepaint)
            {
                var metaEntity = meta as BGMetaEntity;
                if (metaEntity != null)
                {
                    BGListViewMeta.DrawMetaType(metaEntity, isCurrent);
                    return;
                }
                if (meta is BGMetaView)
                {
                    BGListViewMeta.DrawMetaType(BGEditorUtility.ViewIcon, isCurrent);
                    return;
                }
            }
            else
            {
                if (config.KeysNavigationSelect != null)
                {
                    var current = Event.current;
                    // Keys are handled only when something is selected, no control holds keyboard
                    // focus, and no modifier key is pressed.
                    if (Selected != null 
                        && current.type == EventType.KeyDown
                        && GUIUtility.keyboardControl==0
                        && !current.control
                        && !current.shift
                        && !current.alt
                    )
                    {
                        switch (current.keyCode)
                        {
                            case KeyCode.UpArrow:
                                KeyCodeUp();
                                break;
                            case KeyCode.DownArrow:
                                KeyCodeDown();
                                break;
                            case KeyCode.LeftArrow:
                                KeyCodeLeft();
                                break;
                            case KeyCode.RightArrow:
                                KeyCodeRight();
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Collapses the selected node only if it is expanded and has children; otherwise nothing
        /// happens.
        /// </summary>
        private void KeyCodeLeft()
        {
            var node = Find(meta => meta == Selected);
            if(node==null ) return;
            if (!node.Collapsed && node.HasChildren)
            {
                node.Collapsed = true;
                layout.ExitGui();
            }
        }
        /// <summary>
        /// Expands the selected node only if it is collapsed and has children.
        /// </summary>
        private void KeyCodeRight()
        {
            var node = Find(meta => meta == Selected);
            if(node==null ) return;
            if (node.Collapsed && node.HasChildren)
            {
                node.Collapsed = false;
                layout.ExitGui();
            }
        }


        /// <summary>
        /// Passes the visually previous node to the callback. A first child moves to its parent,
        /// and the first root wraps to the last root itself without descending into it. Otherwise
        /// the previous sibling is taken and followed down through expanded last children; for
        /// example, an expanded sibling A with children [a1, a2], where a2 is collapsed, selects
        /// a2.
        /// </summary>
        private void KeyCodeUp()
        {
            var selectedMetaNode = Find(meta => meta == Selected);
            if(selectedMetaNode==null ) return;
            
            var list = selectedMetaNode.Parent == null ? Roots : selectedMetaNode.Parent.Children;
            var indexOf = list.FindIndex(node => node == selectedMetaNode);
            if (indexOf == -1) return;
            
            if (indexOf == 0)
            {
                var prev = selectedMetaNode.Parent ?? Roots[Roots.Count - 1];
                config.KeysNavigationSelect(prev.Model);
                return;
            }

            var nodeIndex = list[indexOf - 1];
            var limit = 0;
            // The counter caps the descent at 1000 steps.
            while (!nodeIndex.Collapsed && nodeIndex.HasChildren && limit++ < 1000)
            {
                var children = nodeIndex.Children;
                nodeIndex = children[children.Count - 1];
            }

            config.KeysNavigationSelect(nodeIndex.Model);
        }

        /// <summary>
        /// Passes the visually next node to the callback, trying in order: the first child of an
        /// expanded node, then the next sibling, then the next sibling of the nearest ancestor that
        /// has one, and finally the root after the top-level ancestor. For example, the last field
        /// of the last root climbs to that root, whose index is Roots.Count - 1, and wraps to
        /// Roots[0].
        /// </summary>
        private void KeyCodeDown()
        {
            var selectedMetaNode = Find(meta => meta == Selected);
            if(selectedMetaNode==null ) return;
            
            var list = selectedMetaNode.Parent == null ? Roots : selectedMetaNode.Parent.Children;
            var indexOf = list.FindIndex(node => node == selectedMetaNode);
            if (indexOf == -1) return; //not found

            if (!selectedMetaNode.Collapsed && selectedMetaNode.HasChildren)
            {
                config.KeysNavigationSelect(selectedMetaNode.Children[0].Model);
                return;
            }
            
            if (indexOf < list.Count-1)
            {
                config.KeysNavigationSelect(list[indexOf + 1].Model);
                return;
            }

            var limit = 0;
            var current = selectedMetaNode;
            BGTreeNode<BGMetaObject> next = null;
            // Climbs the ancestors, at most 1000 steps, until one has a following sibling; if none
            // does, current ends on the top-level root.
            while (current.Parent != null && limit++ < 1000)
            {
                var found = current.Parent.Children.FindIndex(node => node==current);
                if (found < current.Parent.Children.Count - 1)
                {
                    next = current.Parent.Children[found + 1];
                    break;
                }

                current = current.Parent;
            }
            if (next != null)
            {
                config.KeysNavigationSelect(next.Model);
                return;
            }
            
            var indexOf1 = Roots.FindIndex(node => node == current);
            if (indexOf1 != -1)
            {
                config.KeysNavigationSelect(indexOf1 == Roots.Count-1? Roots[0].Model : Roots[indexOf1 + 1].Model);
            }
        }



        /// <summary>
        /// Scratch buffer shared by every instance and used only inside Rebuild.
        /// </summary>
        private static readonly List<BGMetaObject> list = new List<BGMetaObject>();
        
    }
}
