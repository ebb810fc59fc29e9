/*
 * Lets the user pick an entity of one meta, either from a list narrowed by name or, in advanced
 * mode, through filter presets and a filter function. The constructor gives the list view and the
 * table view the same provider, DoProviderList. Each time a view asks for items, the provider
 * filters, applies the outside predicate, sorts and then pages them. The toggle handlers store the
 * new setting as a preference and then call ExitGui. When saving is on, Gui copies the pager and
 * filter state into a static state, and the next choser built for the same meta reads it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;
using static BansheeGz.BGDatabase.Editor.BGEditorUtility;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Default entity choser</summary>
    [PublicAPI]
    public class BGEntityChoser : BGMetaManagerA.EntityChoser
    {
        //state
        private static BGEntityChoserState state;

        //simple reds/green textures
        private static Texture2D greenTexture;
        /// <summary>
        /// Both textures are static, so every choser shares them; the properties below pass them by
        /// ref to Texture1X1.
        /// </summary>
        private static Texture2D redTexture;


        /// <summary>Texture - a tiny green rectangle</summary>
        public static Texture2D GreenTexture => Texture1X1(ref greenTexture, () => new Color(0.02f, 0.71f, 0.12f));

        /// <summary>Texture - a tiny red rectangle</summary>
        public static Texture2D RedTexture => Texture1X1(ref redTexture, () => new Color(1, 0, 0, 1));

        // Implementation
        // 1) table or list
        private readonly BGEntityList entityList;

        private readonly List<BGEntity> realEntities = new List<BGEntity>();

        private readonly BGPager<BGEntity> pager;
        private readonly BGMetaEntity meta;
        private BGEntityFilterPresetsTableGui entityFilterPresetsTableGui;
        private readonly BGEntityByNameFilter entityByNameFilter;
        private readonly BGEntityListTable entityListTable;
        private readonly BGFilterFunctionRoot root;

        // current filter state
        private bool advanced;
        /// <summary>
        /// Predicate set from outside, applied in both modes before the function filter and
        /// sorting; null adds no filtering.
        /// </summary>
        private Predicate<BGEntity> filter;
        private bool sortAlphabetically;
        private bool showTable;
        /// <summary>
        /// When true, Gui writes the current pager and filter values into the static state on every
        /// pass; when false, Gui drops that state.
        /// </summary>
        private bool save;


        /// <summary>field to use for entity name</summary>
        [PublicAPI]
        private readonly Func<BGEntity, string> _nameProvider;

        /*
        row width - just to make it readable
        */
        private const int CounterLabelWidth = 60;
        private const int SaveButtonWidth = 90;
        private const int FilterButtonWidth = 100;

        /// <summary>
        /// Reuses same entities
        /// </summary>
        public override Action<BGEntity> OnSelect
        {
            set
            {
                // Set on both views so that a click reports the entity whichever view showTable
                // currently draws.
                entityList.OnSelect = value;
                entityListTable.OnSelect = value;
            }
        }

        /// <summary>
        /// Reuses same entities
        /// </summary>
        public override BGEntity Selected
        {
            set
            {
                entityList.Selected = value;
                entityListTable.Selected = value;
                // The pager is synced against the meta's full, unfiltered entity list, not the
                // filtered one.
                pager.Sync(value, meta.EntitiesToList(realEntities));
            }
        }

        /// <summary>
        /// Advanced true - without filter
        /// </summary>
        private bool Advanced
        {
            set
            {
                advanced = value;
                // Stored per meta id, so the next choser for the same meta opens in the same mode;
                // ExitGui then stops the current pass so the other mode's rows are drawn only on
                // the next one.
                BGSettingsEditor.Model.SetEntityChooserAdvanced(meta.Id, advanced);
                ExitGui();
            }
        }

        
        /// <summary>
        /// Extra filer for entities
        /// </summary>
        public override Predicate<BGEntity> Filter
        {
            set => filter = value;
        }
        
        /// <summary>Model with isAdvanced setting</summary>
        public BGEntityChoser(BGMetaEntity meta)
        {
            this.meta = meta;
            advanced = BGSettingsEditor.Model.GetEntityChooserAdvanced(meta.Id);
            
            //optional
            if (BGEditorUtility.IsMetaHasCustomNameField(meta))
            {
                // The name field id is read from settings on every call rather than captured here,
                // so a changed name field applies without rebuilding the choser.
                _nameProvider = entity =>
                {
                    var nameFieldId = BGSettingsEditor.Model.GetNameFieldId(meta.Id);
                    return entity.Get<string>(nameFieldId);
                };
            }
            sortAlphabetically = BGEditorPrefs.SortNamesAlphabetical;

            entityList = new BGEntityList(meta, null) {ExitGuiOnSelect = false, CustomNameProvider = _nameProvider};
            pager = new BGPager<BGEntity>(() => meta.CountEntities);
            entityByNameFilter = new BGEntityByNameFilter(meta);


            // The list and the table both pull their items from DoProviderList, so filtering,
            // sorting and paging behave the same in either view.
            entityList.Provider = DoProviderList;

            root = new BGFilterFunctionRoot(meta.Id);

            entityListTable = new BGEntityListTable(meta, false, false) {Provider = DoProviderList};
            showTable = BGEditorPrefs.UseTableInEntitySelector; 
            save = BGEditorPrefs.SaveEntitySelector;

            // Restoring before the first DoProviderList call means the saved page, page size, name
            // filter and function shape the first list; the returned list is discarded here.
            RestoreState();
            DoProviderList();
        }

        /*
       List provider - filters, sorts and pages entities
       */
        private List<BGEntity> DoProviderList()
        {
            //first - filter
            var items = advanced ? meta.EntitiesToList() : entityByNameFilter.Entities;

            // ToList builds a new list, so the in-place sort further down does not reorder the
            // source collection when an extra filter is set.
            if (filter != null) items = items.Where(f => filter(f)).ToList();

            // A function with an error is skipped, leaving the items as the earlier steps produced
            // them.
            if (advanced && root.Error == null) items = root.Filter(items);

            //filter soring by name or not
            if (showTable) items = entityListTable.Sorter.Sort(items);
            else if (sortAlphabetically) items.Sort((f, g) =>
            {
                // Uses the custom name field when the meta has one. CompareOrdinal compares code
                // points, so "Zeta" sorts before "alpha" because uppercase letters have lower
                // codes.
                var x = _nameProvider == null ? f.Name : _nameProvider(f);
                var y = _nameProvider == null ? g.Name : _nameProvider(g);
                return string.CompareOrdinal(x, y);
            });

            //now pager 
            return pager.Filter(items);
        }

        //render
        /// <summary>
        /// Choser gui
        /// </summary>
        public override void Gui()
        {
            //toolbar with user actions and clear button
            if (!ClearValueDisabled || Toolbar != null)
                BGEditorUtility.Horizontal(() =>
                {
                    //user actions (if any)
                    Toolbar?.Invoke();
                    // Pushes the clear button to the right edge of the toolbar row.
                    GUILayout.FlexibleSpace();

                    // the only way user can clear entity value is from here...

                    if (!ClearValueDisabled && BGEditorUtility.Button(BGDBLeft.T._2(""), 0)) entityList.OnSelect(null);
                });

            //row with pagination,  sorting, "table in  reference editor window" and "remember entity state" props
            BGEditorUtility.Horizontal(DrawFilterPager);

            // Outside advanced mode only the by-name filter row is drawn; the presets GUI and the
            // function box are not touched.
            if (!advanced)
            {
                Horizontal(BGStyle.TableBack, DrawEntityNameFilter);
            }
            else
            {
                //we need a filter...
                if (entityFilterPresetsTableGui == null) entityFilterPresetsTableGui = new BGEntityFilterPresetsTableGui(new BGEntityFilterPresets(meta.Id), FilterChanged);

                // presets\advanced gui                
                Horizontal(BGStyle.TableBack, DrawFilterControl);
                //error info and function box
                if (root.HasFunction)
                    Vertical(() =>
                    {
                        // Drawn only when root has a function: a coloured status strip beside the
                        // function text.
                        Horizontal(ErrorFunctionBoxRow);
                        GUILayout.Space(4);
                    });
            }



            //entity gui
            if (showTable) entityListTable.Gui();
            else entityList.Gui();


            //make list "bottom-pinned" - mainly for the filter function
            GUILayout.FlexibleSpace();

            //remember this state?
            if (save) SaveState();
            else state = null;
        }


        #region State

        //our "state"  is static since it is likely, that user is going to use same selector all over again
        public class BGEntityChoserState
        { 
            /// <summary>
            /// Used by RestoreState to reject state saved by a choser for another meta.
            /// </summary>
            public BGId metaId;
            public int page;
            public int pageSize;
            public string byNameFilter;
            /// <summary>
            /// Holds a reference to the saving choser's root, not a copy; RestoreState copies its
            /// content into the new choser's own root with CopyFrom.
            /// </summary>
            public BGFilterFunctionRoot root;
        }

        private void SaveState()
        {
            // The state is static, so only the most recent saving choser's values survive,
            // whichever meta it served.
            if (state == null) state = new BGEntityChoserState();
            state.metaId = meta.Id;
            state.page = pager.Page;
            state.pageSize = pager.PageSize;
            state.byNameFilter = entityByNameFilter.FilterValue;
            state.root = root;
        }
        private void RestoreState()
        {
            // For example, state saved by a choser for meta A is ignored by a choser for meta B,
            // and so is any state when saving is off.
            if (!save || state == null || meta.Id != state.metaId) return;

            pager.Page = state.page;
            pager.PageSize = state.pageSize;
            entityByNameFilter.FilterValue = state.byNameFilter;
            if (state.root != null) root.CopyFrom(state.root);
        }

        #endregion

        #region Gui

        // Filter by entity name gui
        private void DrawEntityNameFilter()
        {
            // Draws the name filter field; the button after it switches this choser to advanced
            // mode.
            entityByNameFilter.Gui();

            //advanced button
            if (BGEditorUtility.Button(new GUIContent(BGDBLeft.T._2(""), BGDBLeft.T._2("")), SaveButtonWidth)) Advanced = true;
        }

        //preset changed
        private void FilterChanged()
        {
            // current filter
            var filterFunction = entityFilterPresetsTableGui.Presets.Current;
            //restore data from a preset!
            root.CopyFrom(filterFunction);
        }

        // sorting, table and save toggles, pager
        private void DrawFilterPager()
        {
            // The sort toggle is disabled while the table is shown, because DoProviderList then
            // sorts with the table's Sorter and ignores sortAlphabetically.
            using (BGUsingEditor.DisableGUI(showTable))
            {
                BGEditorUtility.Toggle(BGDBLeft.T._2(""), sortAlphabetically, SortAlphabeticallyChanged);
            }
            BGEditorUtility.Toggle(new GUIContent(BGDBLeft.T._2(""), BGDBLeft.T._2("")), showTable, ShowTableChanged);
            BGEditorUtility.Toggle(new GUIContent(BGDBLeft.T._2(""), BGDBLeft.T._2("")), save, SaveChanged);
            GUILayout.FlexibleSpace();
            // Drawn after the flexible space, so the pager sits at the right of the row.
            pager.Gui();
        }

        private void SortAlphabeticallyChanged(bool value)
        {
            sortAlphabetically = value;
            BGEditorPrefs.SortNamesAlphabetical = value;
            // Each toggle handler writes an editor preference, so new chosers start with the same
            // setting.
            ExitGui();
        }

        private void ShowTableChanged(bool value)
        {
            showTable = value;
            BGEditorPrefs.UseTableInEntitySelector = value;
            ExitGui();
        }

        private void SaveChanged(bool value)
        {
            save = value;
            BGEditorPrefs.SaveEntitySelector = value;
            ExitGui();
        }

        // presets table, filter editor and by name toggle
        private void DrawFilterControl()
        {
            //filter function

            BGEditorUtility.Label(BGDBLeft.T._2(""), CounterLabelWidth);
            // Picking a preset here calls FilterChanged, which copies that preset into root.
            entityFilterPresetsTableGui.Gui();

            GUILayout.FlexibleSpace();


            if (BGEditorUtility.Button(new GUIContent(BGDBLeft.T._2(""), BGDBLeft.T._2("")), FilterButtonWidth))
            {
                // Opens a utility window of type BGFilterEditorWindow and gives it the focus.
                var wnd = EditorWindow.GetWindow<BGFilterEditorWindow>(true, BGDBLeft.T._2(""), true);
                // The window context receives this choser's own root object, not a copy.
                wnd.FilterContext = new BGFilterEditorWindow.FilterWindowContext(root, meta){HeaderRowAction = () =>
                {
                    GUILayout.FlexibleSpace();
                    if (BGEditorUtility.Button(BGDBLeft.T._2("Use temporary"), 0))
                    {
                        // The first header button clears root before closing the window; the
                        // second button only closes it.
                        root.Clear();
                        wnd.Close();
                    }

                    if (BGEditorUtility.Button(BGDBLeft.T._2("Close"), 0)) wnd.Close();
                }};
                // ShowAsDropDown expects screen coordinates, so the mouse position is converted.
                // The window opens below a 2x2 rect at the pointer and is 800 by 300 pixels in
                // size.
                Vector2 p = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
                wnd.ShowAsDropDown(new Rect(p.x, p.y, 2, 2), new Vector2(800, 300));
            }

            // Returns to the name filter row; the function kept in root stays in place for the
            // next switch to advanced mode.
            if (BGEditorUtility.Button(new GUIContent(BGDBLeft.T._2(""), BGDBLeft.T._2("")), SaveButtonWidth)) Advanced = false;
        }

        //row that contains wranings textbox and function editor buttom
        private void ErrorFunctionBoxRow()
        {
            //red/green rect with function box inside
            var rect = GUILayoutUtility.GetRect(8, 2, BGStyle.Editor_textArea, GUILayout.Width(8), GUILayout.ExpandHeight(true));
            // The rect is reserved on every event so the layout stays stable, but the texture is
            // drawn only on repaint.
            if (BGEditorUtility.EventIsRepaint)
            {
                Texture2D texture = null;

                // Red means the function has an error and green means a valid function; with
                // neither, no strip is drawn.
                if (root.Error != null) texture = RedTexture;
                else if (root.HasFunction) texture = GreenTexture;
                if (texture != null) GUI.DrawTextureWithTexCoords(rect, texture, new Rect(0, 0, 1, 1));
            }


            // Shows the function as text; the value TextArea returns is not stored, so typing here
            // does not change root.
            GUILayout.TextArea(root.ToString(), BGStyle.Editor_textArea);

        }

        #endregion


    }
    
    
}
