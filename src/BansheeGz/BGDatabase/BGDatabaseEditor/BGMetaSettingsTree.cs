/*
 * Shows the table settings for a BGMetaListViewModel as two tabs: a tree of tables and folders,
 * and a JSON view. Every tree node carries a toggle that adds its id string to model.Hidden or
 * removes it from that list. Each toggle change calls the Update callback, repaints Popup and
 * calls BGSettingsEditor.FireChange. The controls are built on the first Gui call and rebuilt
 * whenever the model reference changes. The JSON view can print the model or overwrite it from
 * pasted JSON. BGMetaToolA is the base for table tools: Comply filters the tables a tool accepts,
 * and Run performs the action.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Meta settings tree view/controller
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), PublicAPI]
    public class BGMetaSettingsTree : BGView
    {
        /// <summary>
        /// Must be assigned before the tree is used, because DbNodeSelectedCallback and
        /// PopupHeightProvider dereference it without a null check.
        /// </summary>
        internal BGPopup Popup;

        //models
        private BGMetaListViewModel model;
        /// <summary>
        /// InitControls compares the current model with this field by reference, and rebuilds the
        /// tree and JSON view only when the two differ.
        /// </summary>
        private BGMetaListViewModel ModelUsedOnLastControlsInit;

        //callbacks
        private readonly Action Update;
        
        //sub-controllers
        private BGTabbedViewCompact controller;
        private BGMetaSettingsTreeJsonView jsonView;

        /// <summary>
        /// The update action is invoked on every node selection and on every hidden-state change.
        /// </summary>
        public BGMetaSettingsTree(Action update, BGMetaListViewModel model)
        {
            Update = update;
            this.model = model;
        }

        /// <summary>
        /// The setter only replaces the reference. On the next Gui call InitControls sees a
        /// different model and rebuilds all controls, including a new JSON view.
        /// </summary>
        public BGMetaListViewModel Model
        {
            set
            {
                model = value;
                if (jsonView != null) jsonView.Model = value;
            }
        }

        /// <summary>
        /// Buffer passed to BGRepo.I.FindMetas on each ObjectSelector call.
        /// </summary>
        private readonly List<BGMetaEntity> metaSuggestions=new List<BGMetaEntity>();

        /// <summary>
        /// A null model draws nothing, and the NoData mode shows only a label. In both cases the
        /// controls are not built.
        /// </summary>
        public override void Gui()
        {
            //check model
            if (model == null) return;

            //data not loaded
            if (model.ViewMode == BGViewMode.NoData)
            {
                BGEditorUtility.Label(BGStr.LE_.DataNotLoaded());
                return;
            }

            // controller is null until InitControls runs for the first time, so InitControls must
            // come first.
            InitControls();
            controller.Gui();
        }

        #region Controls init
        /// <summary>
        /// With no controller yet, or with a model reference different from the one last used,
        /// everything is rebuilt. Otherwise the method returns at once.
        /// </summary>
        private void InitControls()
        {
            //alredy actualized
            if (controller != null && model == ModelUsedOnLastControlsInit) return;

            //update model used
            ModelUsedOnLastControlsInit = model;


            //node selector
            var tree = new BGTreeViewEditor<BGMetaEntity>(BGStr.LE_.OnlyTables(), DbNodeSelectedCallback, 
                TreeModelProvider, ObjectSelector, NodeDrawer, NodeDrawer);
           
            // The tree takes its height from the popup window on each query.
            tree.HeightProvider = PopupHeightProvider;
            // The JSON view gets the same model the tree was built for. Later assignments to Model
            // forward the new model to it.
            jsonView = new BGMetaSettingsTreeJsonView(ModelUsedOnLastControlsInit);
            controller = new BGTabbedViewCompact(new[] {BGStr.LE_.Tree(), BGStr.LE_.Json()},
                new BGView[] { tree, jsonView }) {ExpandHeight = true};
        }

        #endregion

        #region controller

        /// <summary>
        /// Shared by tree selection and by hidden-state changes in both node drawers.
        /// </summary>
        private void DbNodeSelectedCallback()
        {
            Update();
            Popup.Repaint();
        }

        #endregion
        #region View
        /// <summary>
        /// The constructor receives both NodeDrawer overloads, and each delegate slot picks one by
        /// its signature. This one takes only a table node and draws the table name, its runtime
        /// class name and a labelled hide toggle.
        /// </summary>
        private void NodeDrawer(BGTreeViewDbNodeModel<BGMetaEntity> node)
        {
            BGEditorUtility.Label(BGStr.LE_.TableName() + node.Model.Name);
            BGEditorUtility.Label(BGStr.LE_.ClassName() + node.Model.GetType().FullName);

            // Hidden stores ids as strings, so the lookup is a string comparison on
            // node.Id.ToString().
            var entityId = node.Id.ToString();
            var hidden = model.Hidden.Contains(entityId);
            bool newHidden = EditorGUILayout.Toggle(BGStr.LE_.HideField(), hidden, BGStyle.Editor_toggle);

            // Nothing changes unless the toggle was clicked this frame. Add runs only when the id
            // was absent, and RemoveAll drops every copy of it.
            if (hidden != newHidden)
            {
                //update target
                if (newHidden)
                    model.Hidden.Add(entityId);
                else model.Hidden.RemoveAll(str => string.Equals(str, entityId));

                //fire
                DbNodeSelectedCallback();
                BGSettingsEditor.FireChange();
            }
        }

        /// <summary>
        /// Draws one tree row. A folder name is shown with a leading ".", a table node shows the
        /// table name, and any other node type throws.
        /// </summary>
        private void NodeDrawer(BGTreeViewDbNodeA node, GUIStyle style, bool folder)
        {
            BGEditorUtility.Horizontal(() =>
            {
                if (node is BGTreeViewDbNodeFolder folderNode)
                    GUILayout.Label("." + folderNode.Name, style,
                        GUILayout.Height(BGEditorUtility.MinRowHeight));
                else if (node is BGTreeViewDbNodeModel<BGMetaEntity> metaNode)
                    GUILayout.Label(metaNode.Model.Name, style, GUILayout.Height(BGEditorUtility.MinRowHeight));
                else throw new ArgumentOutOfRangeException(BGStr.L.ProblemUnknownType());

                var entityId = node.Id.ToString();
                var hidden = model.Hidden.Contains(entityId);
                // The compact hide toggle sits in a 30-pixel-wide cell at row height. Changes to
                // it follow the same Hidden update and notification steps as the detail drawer.
                bool newHidden = GUILayout.Toggle(hidden, BGStr.LE_.HideState(), BGStyle.CellToggle,
                    GUILayout.Width(30), GUILayout.Height(BGEditorUtility.MinRowHeight));

                if (hidden != newHidden)
                {
                    //update target
                    if (newHidden)
                        model.Hidden.Add(entityId);
                    else model.Hidden.RemoveAll(str => string.Equals(str, entityId));

                    //fire
                    DbNodeSelectedCallback();
                    BGSettingsEditor.FireChange();
                }
            });
        }
        #endregion

        #region Misc
        /// <summary>
        /// The tree is read from the current model on every call, not cached.
        /// </summary>
        private BGTreeModelForGui TreeModelProvider()
        {
            return model.Tree;
        }

        private List<BGMetaEntity> ObjectSelector()
        {
            // Nested-contract tables are excluded from the selectable objects.
            return BGRepo.I.FindMetas(metaSuggestions, meta=> !(meta is BGMetaNestedContract));
        }

        private int PopupHeightProvider()
        {
            // The float window height is truncated, so 412.7 becomes 412.
            return (int)Popup.position.height;
        }
        #endregion
    }

    /// <summary>
    /// Json editor for Meta settings
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), PublicAPI]
    public class BGMetaSettingsTreeJsonView : BGView
    {
        private BGMetaListViewModel model;

        /// <summary>
        /// Holds the pasted text across frames. It starts as null, which the Apply check treats as
        /// empty.
        /// </summary>
        private string jsonSync;

        private readonly BGTabbedViewCompact controller;


        public BGMetaListViewModel Model
        {
            set => model = value;
        }

        public BGMetaSettingsTreeJsonView(BGMetaListViewModel currentModel)
        {
            model = currentModel;
            
            // Each pane scrolls in both directions. The Settings tab shows the model, and the Sync
            // tab takes pasted JSON.
            BGView jsonGui = new BGScrollView.DefaultScrollView(Pane0Gui, true, true);
            BGView jsonSyncGui = new BGScrollView.DefaultScrollView(Pane1Gui, true, true);
            controller = new BGTabbedViewCompact(new[] {BGStr.LE_.Settings(), BGStr.LE_.SyncSettings()}, new BGView[] {jsonGui, jsonSyncGui}) {ExpandHeight = true};
        }


        public override void Gui()
        {
            controller.Gui();
        }

        #region Settings Json
        private void Pane0Gui()
        {
            //check model
            if (model == null)
            {
                BGEditorUtility.HelpBox(BGStr.LE_.DataNeedsToBeLoaded(), MessageType.Info);
                return;
            }

            // The JSON is regenerated from the model, pretty-printed, on every repaint.
            EditorGUILayout.TextArea(JsonUtility.ToJson(model, true), BGStyle.Editor_textArea,
                GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
        }

        #endregion

        #region JsonSync
        private void Pane1Gui()
        {
            BGEditorUtility.Horizontal(Pane1GuiFirstLine);
            // The edited text is stored back into jsonSync, so the paste survives to the Apply
            // click.
            jsonSync = EditorGUILayout.TextArea(jsonSync, BGStyle.Editor_textArea,
                GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true));
            GUILayout.Space(4);
        }

        private void Pane1GuiFirstLine()
        {
            //check model
            if (model == null)
            {
                BGEditorUtility.HelpBox(BGStr.LE_.DataNeedsToBeLoaded(), MessageType.Info);
                return;
            }

            BGEditorUtility.Label(BGStr.LE_.PasteSettingsJsonAndClickApply());

            // An empty or null paste shows an error. Other text is applied inside
            // BGEditorUtility.CatchException.
            if (BGEditorUtility.Button(BGStr.L.Apply(), 60))
            {
                //check 
                if (string.IsNullOrEmpty(jsonSync))
                    BGEditorUtility.ShowError(BGStr.L.EmptyValueNotAllowed());
                else BGEditorUtility.CatchException(Pane1GuiApplyAction);
            }

            //fill rest height
            GUILayout.FlexibleSpace();
        }

        private void Pane1GuiApplyAction()
        {
            // FromJsonOverwrite writes only the fields present in the JSON into the existing
            // object. The model reference stays the same, so InitControls does not rebuild the
            // tree.
            JsonUtility.FromJsonOverwrite(jsonSync, model);
        }
        #endregion
    }

    /// <summary>
    /// General abstract tool popup
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers), PublicAPI]
    public abstract class BGMetaToolA
    {
        /// <summary>
        /// Refresh table structure callback; need to be set outside before run
        /// </summary>
        public Action<BGMetaEntity> RefreshStructure;

        /// <summary>
        /// label to use on open button 
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Button press callback invoked outside
        /// </summary>
        /// <param name="meta"></param>
        /// <param name="currentMousePosition"></param>
        public abstract void Run(BGMetaEntity meta, Vector2 currentMousePosition);

        
        /// <summary>
        /// if this tool is capable of doing something with this kind of meta; 
        /// Meta popup will ask tools whether they are capable of processing selected meta provided by user
        /// </summary>
        /// <param name="meta"></param>
        /// <returns></returns>
        public virtual bool Comply(BGMetaEntity meta) { return true; }
    }
}
