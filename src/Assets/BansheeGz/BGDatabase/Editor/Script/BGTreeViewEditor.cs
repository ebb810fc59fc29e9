/*
 * Builds an editor view for a tree of named items: a tree view on the left and an editing panel
 * for the selected node on the right. The tree view is built from the supplied providers. The
 * selected node is held in fSelected. The tree's OnSelect callback sets it, and so does Select,
 * which first runs the external rebuild action, then rebuilds the tree view, then looks the node
 * up again by id. Moving and deleting nodes work on a fresh model from the tree provider and then
 * call Select, so the view shows the changed structure. Folder creation runs through a popup wired
 * to the tree's OnAdd callback.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTreeViewEditor<T> : BGView where T : BGObjectWithNameI
    {
        /// <summary>
        /// Fixed height that EditorTreeView reports until the HeightProvider setter replaces it.
        /// </summary>
        public const int GuiHeight = 600;

        /// <summary>
        /// Runs in Select before the tree view is rebuilt, so the tree sees refreshed external
        /// data.
        /// </summary>
        private readonly Action fRebuild;
        private readonly BGTreeViewDb<T> fTreeView;
        /// <summary>
        /// Called again on every move or delete instead of being cached, so each edit works on the
        /// current model.
        /// </summary>
        private readonly Func<BGTreeModelForGui> fTreeModelProvider;
        private readonly string fName;
        private readonly Action<BGTreeViewDbNodeModel<T>> fFormAction;
        
        /// <summary>
        /// Null means nothing is selected; the right pane then shows a hint instead of a form.
        /// </summary>
        private BGTreeNode<BGTreeViewDbNodeA> fSelected;

        public BGTreeViewEditor(string name, Action rebuild, Func<BGTreeModelForGui> treeProvider, Func<List<T>> allModelsProvider, Action<BGTreeViewDbNodeModel<T>> formAction, Action<BGTreeViewDbNodeA, GUIStyle, bool> itemUi)
        {
            fName = name;
            fRebuild = rebuild;
            fTreeModelProvider = treeProvider;
            fFormAction = formAction;
            // Passes a null action and a false option to the tree view; EditorTreeView also fixes
            // the height and clears OnCollapse.
            fTreeView = new EditorTreeView<T>(
                name, null, treeProvider, allModelsProvider, itemUi, false);
            fTreeView.OnSelect = model =>
            {
                // Matches by reference to the selected model instance; if Find returns null, the
                // selection is cleared.
                fSelected = fTreeView.Find(target => target == model);
            };
            
            fTreeView.OnAdd = () =>
            {
                // Both the text field callback and the create button capture this local, so typed
                // text survives across popup GUI frames.
                var folderName = "";

                // Start and End bracket the name field so the focus controller applies only to
                // that field.
                var status = new BGTableFocusController.TransferFocus(true);
                BGPopup2.Popup("Create Folder", 300, 100, popup =>
                {
                    status.Start();
                    BGEditorUtility.TextField("Name:", folderName, s => folderName = s);
                    status.End();
                    BGEditorUtility.Horizontal(() =>
                    {
                        BGEditorUtility.Button("create!", () =>
                        {
                            fTreeView.Add(folderName);
                            popup.IsClosed = true;
                        });
                        BGEditorUtility.Button("cancel", () => popup.IsClosed = true);
                    });
                });
            };
        }

        /// <summary>
        /// Write-only property; a value set here replaces the GuiHeight-based provider that the
        /// constructor set.
        /// </summary>
        public Func<int> HeightProvider
        {
            set { fTreeView.HeightProvider = value; }
        }

        public override void Gui()
        {
            // Only the left pane is drawn here; LeftPane draws the right pane after the tree.
            BGEditorUtility.Horizontal(()=>
            {
                LeftPane();
            });
        }

        private void RightPane()
        {
            if (fSelected == null)
            {
                BGEditorUtility.HelpBox("Select item", MessageType.Info);
                return;
            }

            var model = fSelected.Model;

            // Model nodes are tested first, then folders; any other node type shows its full type
            // name as a label.
            if (model is BGTreeViewDbNodeModel<T> second)
            {
                BGEditorUtility.TabPanel(fName, ()=> fFormAction(second));
            }
            else if (model is BGTreeViewDbNodeFolder folder)
            {
                // The folder name is written on every edit, followed by a repaint and a settings
                // change event so other views pick up the new name.
                BGEditorUtility.TabPanel(fName, () => BGEditorUtility.TextField("Name", folder.Name, s =>
                {
                    folder.Name = s;
                    BGRepoWindow.RepaintInstance();
                    BGSettingsEditor.FireChange();
                }));
            }
            else
            {
                BGEditorUtility.Label("Unknown node type: "+ fSelected.Model.GetType().FullName);
            }
        }

        private void BetweenUpDown(BGTreeNode<BGTreeViewDbNodeA> node)
        {
            BGEditorUtility.Horizontal(() =>
            {
            });
        }

        /// <summary>
        /// For a child node, this finds the parent folder by id in the model and swaps the node
        /// with its neighbour. For example, in a folder of 4 children, index 2 moves up to 1 or
        /// down to 3. Index 3 cannot move down (3 &lt; 3 fails), and index -1 fails both checks.
        /// </summary>
        private void TreeMove(BGTreeNode<BGTreeViewDbNodeA> treeNode, bool up)
        {
            var parent = treeNode.Parent;
            if (parent != null)
            {
                var model = fTreeModelProvider();
                var folder = model.FindInStructure(node => parent.Model.Id.IsEqual(node.Id));
                if (folder != null)
                {
                    var index = folder.FindChildIndex(treeNode.Model.Id);
                    if (up)
                    {
                        if (index > 0)
                        {
                            folder.SwapChildren(index, index - 1);
                            Select(treeNode.Model.Id);
                        }
                    }
                    else
                    {
                        if (index >= 0 && index < folder.ChildNodes.Count - 1)
                        {
                            folder.SwapChildren(index, index + 1);
                            Select(treeNode.Model.Id);
                        }
                    }
                }
            }
            else //move root nodes
            {
                var model = fTreeModelProvider();
                // Order is refilled from the roots as currently displayed, so the swap acts on the
                // visible order; ids are stored as strings and matched with IsEqual.
                model.Order.Clear();
                foreach (var node in fTreeView.Roots)
                {
                    model.Order.Add(node.Model.Id.ToString());
                }

                var index = model.Order.FindIndex(s => treeNode.Model.Id.IsEqual(s));
                if (up)
                {
                    if (index > 0)
                    {
                        (model.Order[index], model.Order[index - 1]) = (model.Order[index - 1], model.Order[index]);
                    }
                }
                else
                {
                    if (index >= 0 && index < model.Order.Count - 1)
                    {
                        (model.Order[index], model.Order[index + 1]) = (model.Order[index + 1], model.Order[index]);
                    }
                }
                // The root branch reselects even when no swap took place, which still triggers a
                // rebuild.
                Select(treeNode.Model.Id);
            }
        }

        /// <summary>
        /// Does nothing without a selection. If the node instance is in the tree view, it is
        /// removed from the model, its object is deleted when that object is a BGObject, and the
        /// selection is cleared. Otherwise the id is looked up in the structure and removed from
        /// its parent, or from the roots if it has no parent.
        /// </summary>
        private void TreeDelete(BGTreeViewDbNodeA node)
        {
            if (fSelected == null)
            {
                return;
            }

            var model = fTreeModelProvider();

            BGEditorUtility.Horizontal(() =>
            {
                var id = node.Id;
                if (fTreeView.Find(target => target == node) != null)
                {
                    if (model != null)
                    {
                        model.Remove(node.Id);
                    }

                    if (node is BGTreeViewDbNodeModel<T> second)
                    {
                        var dbObject = second.DbObject;
                        ((object) dbObject as BGObject)?.Delete();
                    }
                    
                    Select(BGId.Empty);
                }
                else
                {
                    var structureNode = model.FindInStructure(node1 => id.IsEqual(node1.Id));
                    if (structureNode != null)
                    {
                        var parent = model.FindParent(node1 => id.IsEqual(node1.Id));
                        if (parent != null)
                        {
                            parent.ChildNodes.Remove(parent.FindChild(id));
                        }
                        else
                        {
                            model.RemoveChildNode(structureNode.Id);
                        }
                    }
                }
            });
        }

        private void Select(BGId id)
        {
            // Order matters: external data is rebuilt first, then the tree view, so Find searches
            // fresh nodes by Id rather than by instance.
            fRebuild();

            fTreeView.Rebuild();
            if (!id.IsEmpty)
            {
                fSelected = fTreeView.Find(a => a.Id == id);
                if (fSelected != null)
                {
                    fTreeView.SetSelected(fSelected.Model, false);
                }
            }
            else
            {
                fSelected = null;
            }

            BGRepoWindow.RepaintInstance();
        }


        /// <summary>
        /// Returns every tree node except pasteTarget and its descendants, sorted ordinally by
        /// name. For example, with target A holding child B in a tree A, B, C, the result is [C].
        /// </summary>
        private List<BGTreeViewDbNodeA> GetChildren(BGTreeNode<BGTreeViewDbNodeA> pasteTarget)
        {
            var result = new List<BGTreeViewDbNodeA>();
            var set = GetChildrenId(pasteTarget);
            pasteTarget.Tree.ForEachNode(node => result.Add(node.Model), node => !set.Contains(node.Model.Id));
            result.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
            return result;
        }

        private static HashSet<BGId> GetChildrenId(BGTreeNode<BGTreeViewDbNodeA> pasteTarget)
        {
            var children = new HashSet<BGId>();
            GetChildrenId(pasteTarget, children);
            return children;
        }

        /// <summary>
        /// Depth-first walk that adds the node itself before its children; the set skips repeated
        /// ids.
        /// </summary>
        private static void GetChildrenId(BGTreeNode<BGTreeViewDbNodeA> pasteTarget, HashSet<BGId> children)
        {
            children.Add(pasteTarget.Model.Id);
            if (pasteTarget.HasChildren)
            {
                foreach (var child in pasteTarget.Children)
                {
                    GetChildrenId(child, children);
                }
            }
        }

        private void LeftPane()
        {
            BGEditorUtility.Vertical(() =>
            {
                // The tree is fixed at 300 pixels wide, with a 4 pixel gap before the editing
                // panel.
                fTreeView.Gui();
            }, GUILayout.Width(300));
            GUILayout.Space(4);

            BGEditorUtility.Vertical(BGStyle.TableBack, () =>
            {
                RightPane();
            });
        }

        private class EditorTreeView<TModel> : BGTreeViewDb<TModel> where TModel : BGObjectWithNameI
        {
            public EditorTreeView(string name, Action action, Func<BGTreeModelForGui> treeProvider, Func<List<TModel>> allModelsProvider,
                Action<BGTreeViewDbNodeA, GUIStyle, bool> itemUi, bool option)
                : base(name, action, treeProvider, allModelsProvider, itemUi, option, null)
            {
                // The editor always shows the tree at GuiHeight unless the outer HeightProvider
                // setter overrides it.
                HeightProvider = () => GuiHeight;
                OnCollapse = null;
            }
        }
    }


}
