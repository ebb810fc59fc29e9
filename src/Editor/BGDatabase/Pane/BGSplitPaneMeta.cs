/*
 * Drives the structure tab: a tree of entities and views on the left and a details pane for the
 * selected item on the right. PrepareTree builds the tree and wires its callbacks, and a selection
 * swaps the right-hand delegate through UpdateRightView and raises OnChange. Outside requests
 * (UpdateTree, ResetRequest, setting Current) only set fields, which Gui acts on during its next
 * call, rebuilding the tree and then ending the GUI pass. Selection is saved to and restored from
 * the GUI state by id, and SelectAndNavigate scrolls to an item by its row position in the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// MetaTab with delegates. The tab that shows both trees (left) and details (right)
    /// </summary>
    public partial class BGSplitPaneMeta : BGSplitPaneWithDelegates, BGRepoGuiState.Statable, BGPaneMeta.MetaStructureI
    {
        /// <summary>
        /// Built lazily by PrepareTree and replaced whenever it is forced, so code that runs before
        /// the first Gui must handle null.
        /// </summary>
        private BGTreeViewMeta tree;
        private string newName;
        /// <summary>
        /// Index shared by typesName and types for the add popup's type selector; PrepareTree
        /// resets it to the index of the default class name.
        /// </summary>
        private int classSelected;
        private List<string> typesName;
        private List<Type> types;
        /// <summary>
        /// Set by UpdateTree and cleared by Gui when it performs the rebuild.
        /// </summary>
        private bool nextUpdate;
        /// <summary>
        /// Set by ResetRequest; makes the next Gui call ResetRights before anything else.
        /// </summary>
        private bool simpleFlow;
        /// <summary>
        /// Pending selection from the Current setter, applied only when Gui handles a requested
        /// tree update.
        /// </summary>
        private BGMetaEntity nextMeta;
        public event Action<BGMetaObject> OnChange;

        //initialize all node models and nodes themselves too
        private void PrepareTree(bool force)
        {
            //prevent multiple initializations
            if (tree != null && !force) return;

            //list of entities that can be created
            types = BGMetaManagerA.TopLevelMetas.FindAll(t =>
            {
                // Only types whose descriptor carries a non-empty name and that do not implement
                // BGMetaReplacementI can be created from the popup.
                var descriptor = BGUtil.GetAttribute<BGMetaEntity.MetaDescriptor>(t, true);
                return !string.IsNullOrEmpty(descriptor.Name) && !typeof (BGMetaReplacementI).IsAssignableFrom(t);
            });

            //temp list of entities names
            typesName = types.ConvertAll(BGAttribute.GetName).ToList();
            // The default index is looked up before the views entry is appended, so it always
            // points at an entity type or is -1.
            classSelected = typesName.FindIndex(s => GetDefaultClassName().Equals(s));

            // The views entry goes last in both lists and has no manager; Add and UpdateRightView
            // check for BGMetaView separately.
            types.Add(typeof (BGMetaView));
            typesName.Add(GetViewsListName());

            // Keeps the scroll position across a forced rebuild; it is only reapplied when the add
            // and delete handlers are attached.
            var pos = tree == null ? Vector2.zero : tree.ScrollView.Position;

            //meta entities and views tree
            tree = new BGTreeViewMeta(new BGTreeViewMeta.TreeConfig { IncludeViews = true, KeysNavigationSelect = SelectAndNavigate})
            {
                OnSelect = meta =>
                {
                    // Cleared first so that a null selection leaves the right pane empty.
                    RightView.Delegate = null;

                    if (meta != null)
                        UpdateRightView(meta);

                    // Dropping keyboard focus keeps a control from the previous right pane from
                    // holding focus in the new one.
                    UnityEngine.GUIUtility.keyboardControl = 0;
                    OnChange?.Invoke(meta);
                },
                HeightProvider = () => BGRepoWindow.Instance.SplitPaneHeight - 25
            };
            // Add and delete callbacks are wired only when BGDeltaManager.Ok is false.
            if (!BGDeltaManager.Ok)
            {
                tree.OnAdd = Add;
                tree.ScrollView.Position = pos;
                tree.OnDelete = Delete;
            }

            LeftView.Delegate = tree;
        }

        /// <summary>
        /// Full left tab update
        /// </summary>
        public void UpdateTree()
        {
            nextUpdate = true;
        }

        /// <summary>
        /// Next gui() reset rights tab
        /// </summary>
        public void ResetRequest()
        {
            simpleFlow = true;
        }

        /// <summary>
        /// Currently selected entity; a set value is selected on the next full tree update
        /// </summary>
        public BGMetaEntity Current
        {
            get { return tree?.Selected as BGMetaEntity; }
            set { nextMeta = value; }
        }

        /// <summary>
        /// Delete some meta (entity or view)
        /// </summary>
        private void Delete(BGMetaObject meta)
        {
            //nobody is allowed to play with system meta
            BGEditorUtility.ExitIf(meta.System,
                GetSystemDeletingProhibited());

            //or addon
            BGEditorUtility.ExitIf(!string.IsNullOrEmpty(meta.Addon), GetAddonDeletingProhibited(),
                meta.Addon);

            string message;
            if (meta is BGMetaEntity)
            {
                var entityMeta = (BGMetaEntity) meta;
                // The manager returns a reason string; any non-empty value is shown and deletion
                // stops.
                var handler = BGMetaManagerA.GetManager(entityMeta.GetType()).CanBeDeleted;
                BGEditorUtility.ExitIf(!string.IsNullOrEmpty(handler), handler);
                message = BGUtil.Format(GetConfirmMeta(), entityMeta.Name,
                    entityMeta.CountEntities.ToString() ?? GetUnknown());
            }
            else if (meta is BGMetaView)
            {
                message = GetConfirmView() + meta.Name + GetConfirmViewM2();
            }
            else
                throw new ArgumentOutOfRangeException(GetUnknownMetaExceptionPane());

            // Everything below runs only after the user confirms.
            BGEditorUtility.Confirm(message, () =>
            {
                //clear right for now
                RightView.Delegate = null;

                //deleting
                meta.Delete();

                //maintaining
                BGRepoWindow.Instance.AddAssetModification(BGAssetModificationType.Meta);

                //updating tree
                tree.Rebuild();

                //trying to find the same
                var next = tree.Find(new Predicate<BGMetaObject>(t => t.GetType() == meta.GetType()));

                if (next == null) RightView.Delegate = null;

                var nextMeta = next?.Model;

                tree.SetSelected(nextMeta, false);

                //deleting an entity means all tabs should be updated
                if (meta is BGMetaEntity) OnChange?.Invoke(next == null ? null : next.Model);
                else if (next != null) UpdateRightView(next.Model);
            });
        }

        /// <summary>
        /// Adding handler
        /// </summary>
        private void Add()
        {
            var transferFocus = new BGTableFocusController.TransferFocus(true);
            // The callback runs on every popup repaint, so the typed name and the chosen type live
            // in fields rather than locals.
            BGPopup.Popup(GetNewMetaTitle(), 400, 140, popup =>
            {
                transferFocus.Start();
                newName = EditorGUILayout.TextField(GetNewName(), newName, BGStyle.Editor_textField);
                transferFocus.End();
                classSelected = EditorGUILayout.Popup(GetTypeLabel(), classSelected, typesName.ToArray(), BGStyle.Editor_MiniPopup);
                var newType = types[classSelected];
                BGMetaManagerA.AddHandler handler = null;

                // Entity types may supply an add handler that draws extra options and later
                // creates the object itself.
                if (newType != typeof (BGMetaView))
                {
                    var manager = BGMetaManagerA.GetManager(newType);
                    handler = manager.GetAddHandler();
                    handler?.OnGui();
                }
                

                //== creating
                BGEditorUtility.Horizontal(() =>
                    {
                        GUILayout.FlexibleSpace();

                        //cancel button
                        if (GUILayout.Button(GetCancel(), BGStyle.Button))
                        {
                            popup.Close();
                            return;
                        }
                        

                        //ok button
                        if (GUILayout.Button(GetOk(), BGStyle.Button))
                        {
                            BGMetaObject metaObject =null;
                            try
                            {
                                // The case-insensitive uniqueness check runs first; the format
                                // check runs only if it passes, and the first non-null message
                                // aborts creation.
                                var mess = BGPaneMeta.CheckMetaNameCaseInsensitive(newName, null) ?? BGUtil.CheckNameForNewMetaObject(newName);
                            
                                if (mess != null) throw new Exception(mess);
                            
                                //creating
                                if (newType == typeof (BGMetaView))
                                    metaObject = new BGMetaView(BGRepo.I, newName);
                                else
                                {
                                    if (handler == null)
                                        metaObject = BGUtil.Create<BGMetaEntity>(newType, false, BGRepo.I, newName);
                                    else
                                        metaObject = handler.AddMeta(newName);
                                }
                            }
                            catch (Exception e)
                            {
                                // ExitGUIException is Unity's way of ending a GUI pass and must
                                // propagate; any other error is reported through
                                // BGEditorUtility.Exit.
                                if (e is ExitGUIException) throw;
                                BGEditorUtility.Exit(GetErrorOnCreateMeta(), BGEditorUtility.GetMessage(e));
                            }
                            popup.Close();

                            // Rebuilding gives the new object a node so it can be selected.
                            tree.Rebuild();
                            tree.Selected = metaObject;

                            return;
                        }
                    }
                );
            });
        }

        /// <summary>
        /// Shows details of the selected meta (entity or view) on the right
        /// </summary>
        private void UpdateRightView(BGMetaObject meta)
        {
            if (meta is BGMetaEntity)
            {
                var entityMeta = (BGMetaEntity) meta;
                // The entity's manager supplies the detail view; a BGPaneMeta gets this pane as
                // its MetaStructure so it can ask for rebuilds.
                RightView.Delegate = BGMetaManagerA.GetManager(entityMeta.GetType()).GetMetaView(entityMeta);
                var paneMeta = RightView.Delegate as BGPaneMeta;
                if (paneMeta != null) paneMeta.MetaStructure = this;
            }
            else if (meta is BGMetaView)
            {
                RightView.Delegate = new BGViewPane((BGMetaView) meta);
            }
        }

        /// <summary>
        /// Full update of the tree and right tab
        /// </summary>
        public override void Gui()
        {
            if (simpleFlow)
            {
                ResetRights();
            }

            //if we don't have tree - create one
            PrepareTree(false);

            try
            {
                // A rebuild requested by UpdateTree also applies any selection stored through
                // Current, then ends the GUI pass so nothing is drawn from stale layout.
                if (nextUpdate)
                {
                    nextUpdate = false;
                    tree.Rebuild();

                    if (nextMeta != null)
                    {
                        var entity = nextMeta;
                        nextMeta = null;
                        SelectAndNavigate(entity);
                    }

                    UnityEngine.GUIUtility.ExitGUI();
                }

                base.Gui();
            }
            catch (BGMetaManagerA.MetaStructureChanged e)
            {
                // Drawing the panes can throw MetaStructureChanged; the tree is rebuilt with the
                // entity carried by the exception selected, and the pass ends.
                Rebuild(e.SelectedMeta);
                UnityEngine.GUIUtility.ExitGUI();
            }
        }

        public void Rebuild(BGMetaEntity meta)
        {
            tree.Rebuild();
            if (meta != null) tree.Selected = meta;
            BGRepoWindow.RepaintInstance();
        }

        public override float GetLeftWidth()
        {
            return BGSettingsEditor.Model.ConfigLeftWidth;
        }

        public override void SetLeftWidth(float width)
        {
            // The width persists in editor settings, and FireChange notifies listeners of the
            // change.
            BGSettingsEditor.Model.ConfigLeftWidth = width;
            BGSettingsEditor.FireChange();
        }

        /// <summary>
        /// One more time update with no necessity to check tree structure
        /// </summary>
        private void ResetRights()
        {
            simpleFlow = false;

            // Captured before Reset replaces the right delegate, so the new entity pane can take
            // table state from the old one.
            var entityView = RightView.Delegate as BGPaneEntityMeta;
            
            Reset();

            if (entityView != null)
            {
                (RightView.Delegate as BGPaneEntityMeta)?.RefreshTables(entityView);
            }
            
        }

        public override void Reset()
        {
            simpleFlow = false;
            // The id is saved because PrepareTree(true) creates a new tree and loses the old
            // selection.
            var oldSelectedId = tree?.Selected?.Id ?? BGId.Empty;
            PrepareTree(true);

            if (tree != null)
            {
                tree.Rebuild();
                // Selection is restored by id; if the tree is empty, nothing was selected, or the
                // object no longer exists, the right pane is cleared.
                if (tree.Roots.Count > 0 && !oldSelectedId.IsEmpty)
                {
                    var leaf = tree.Find(o => o.Id == oldSelectedId);

                    if (leaf != null)
                    {
                        tree.SetSelected(leaf.Model, false);
                        UpdateRightView(leaf.Model);
                    }
                    else
                        RightView.Delegate = null;
                }
                else
                    RightView.Delegate = null;
            }
            else
                RightView.Delegate = null;
        }

        public void To(BGRepoGuiState state)
        {
            // Stored as a string; From parses it back with state.GetId.
            if (tree != null)
                state.ConfigCurrentMetaId = tree.Selected?.Id.ToString();
        }

        public void From(BGRepoGuiState state)
        {
            PrepareTree(false);
            var id = state.GetId(state.ConfigCurrentMetaId);

            // Selecting can end the GUI pass with ExitGUIException, which is swallowed here so
            // that restoring state does not throw.
            try
            {
                //selecting current entity/view
                if (id != BGId.Empty)
                {
                    // A stored id may belong to either an entity or a view, so both lookups are
                    // tried.
                    var meta = BGRepo.I.GetMeta(id) ?? (BGMetaObject) BGRepo.I.GetView(id);
                    //meta != null need if external editing (like deleting meta etc.)
                    if (meta != null) SelectAndNavigate(meta);
                }
            }
            catch (ExitGUIException)
            {
                /*OK */
            }
        }

        /// <summary>
        /// Counts nodes depth-first in display order to find the row index of meta. With roots A
        /// (children A1, A2) and B, selecting B gives A=0, A1=1, A2=2, B=3, so the scroll offset is
        /// 3.
        /// </summary>
        public void SelectAndNavigate(BGMetaObject meta)
        {
            var oldOffset = -1;
            var roots = tree.Roots;

            var index = 0;
            foreach (var entity in roots)
            {
                if (Equals(entity.Model, meta))
                {
                    oldOffset = index;
                    break;
                }

                index++;
                if (FindInBranch(entity.Children, meta, ref index, ref oldOffset)) break;
            }

            // Scrolls and selects only when the object was found and the window is active;
            // otherwise the call does nothing.
            if (oldOffset != -1 && BGRepoWindow.Active)
            {
                BGRepoWindow.Instance.Offset(tree.ScrollView, oldOffset, 0);
                tree.Selected = meta;
            }
        }

        /// <summary>
        /// Depth-first helper for SelectAndNavigate: index is the running row counter, and found
        /// receives the row of the match.
        /// </summary>
        private bool FindInBranch(List<BGTreeNode<BGMetaObject>> children, BGMetaObject meta, ref int index,
            ref int found)
        {
            if (children == null || children.Count <= 0) return false;

            foreach (var child in children)
            {
                if (Equals(child.Model, meta))
                {
                    found = index;
                    return true;
                }

                index++;
                if (FindInBranch(child.Children, meta, ref index, ref found)) return true;
            }

            return false;
        }
    }
}
