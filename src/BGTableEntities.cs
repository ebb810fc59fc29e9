using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor {

	/// <summary>
	///     I represent database table which lists entities
	/// </summary>
	public abstract partial class BGTableEntities : BGView,
		BGRepoGuiState.Statable, BGEntityViewContext.ViewSource, BGTableFocusController.FocusOwner {

		#region Keys

		internal const string KeyId = "Id";

		internal const string KeyOk = "Ok";

		internal const string KeyIndex = "#";

		internal const string KeyDelete = "D";

		internal const string KeySelect = "S";

		internal const string KeyFilter = "F";

		internal const string KeyEdit = "E";

		#endregion

		#region Controllers

		private BGTableShortCutsController shortCutsController;

		#endregion

		#region Fields

		public readonly BGEntityViewContext Context;

		protected internal readonly EditorWindow Window;
		public BGMetaEntity Meta;


		/// <summary>
		///     Filter
		/// </summary>
		private BGEntityFilter filter;


		/// <summary>
		///     Filter
		/// </summary>
		private BGEntityDeltaFilter deltaFilter;


		/// <summary>
		///     Setting widget
		/// </summary>
		private BGTableEntitiesSetting settingGui;

		/// <summary>
		///     Pager widget
		/// </summary>
		private BGPager<BGEntity> pager;


		/// <summary>
		///     Selection for rows in this table
		/// </summary>
		private BGEntitySelection selection;

		/// <summary>
		///     Sorting capabilities for this table
		/// </summary>
		private BGEntityTableSorter sorter;

		/// <summary>
		///     Text filter widget
		/// </summary>
		private BGEntityTextFilter textFilter;


		/// <summary>
		///     Provides cached entities list
		/// </summary>
		private BGCachedEntityProvider provider;


		/// <summary>
		///     Highlights rows of this table
		/// </summary>
		protected internal readonly BGTableEntityRowHighlighter rowHighLighter = new BGTableEntityRowHighlighter();


		/// <summary>
		///     Function which returns [view port size].
		///     Used for pager height calculation
		/// </summary>
		public Func<Vector2> ViewportSizeProvider;

		private readonly BGKeyboardNavigationHolder keyboardNavigationProvider;

		/// <summary>
		///     Action invoked on header draw.
		///     By default I call overridable OnHeaderDraw() method. But you can specify your own here
		/// </summary>
		public Action OnHeaderDrawAction;

		/// <summary>
		///     Renders table data
		/// </summary>
		private BGTableEntitiesRenderer renderer;

		/// <summary>
		///     Gui responsible data protection indicator and switcher
		/// </summary>
		private BGDataProtectionUI dataProtectionUi;

		/// <summary>
		///     Whether database was changed
		/// </summary>
		private bool dirty;

		/// <summary>
		///     Whether this table is being drawn
		/// </summary>
		private bool guiEnter;

		private readonly BGTableFocusController focusController = new BGTableFocusController();

		/// <summary>
		///     Reusable list for entities
		/// </summary>
		private readonly List<BGEntity> iGetEntities = new List<BGEntity>();

		/// <summary>
		///     Whether it is impossible to do batch update
		/// </summary>
		protected internal bool BatchNotAllowed;

		/// <summary>
		///     Whether settings are not allowed
		/// </summary>
		protected internal bool SettingsNotAllowed;

		/// <summary>
		///     Whether columns need to be rebuilt
		/// </summary>
		private bool csDirty;

		/// <summary>
		///     Whether value of the sort field was changed
		/// </summary>
		private bool csFired;

		/// <summary>
		///     Entities count at the moment of drawing
		/// </summary>
		private int csCount;

		/// <summary>
		///     Cached id of the field with recent modification
		/// </summary>
		private BGId lastChangedFieldId;

		/// <summary>
		/// True when the last edit hit the field the table is sorted by. Gui then handles it like a
		/// detected change. An empty id never matches.
		/// </summary>
		private bool EvilSort()
		{
			return !lastChangedFieldId.IsEmpty && lastChangedFieldId==sorter.SortFieldId;
		}

		/// <summary>
		///     Cached vertical tab setting
		/// </summary>
		internal bool translateFieldNames;

		/// <summary>
		///     Fields count at the moment columns were built
		/// </summary>
		private int columnsCountRenderer;

		/// <summary>
		///     Whether pager is set to the recent position
		/// </summary>
		private bool pagerIsSynced;

		public bool DisableNavigationButtons;

		protected internal bool deltaOn;

		internal BGMetaEntity iSavedMeta;

		internal bool rowAdded;

		internal BGEntity iEntity;

		internal bool rowRemovedDeltaFilter;

		private BGTableEntitiesBatchToolbar batchToolbar;

		private BGTableEntitiesSelectToolbar selectToolbar;

		private BGTableEntitiesFilterToolbar filterToolbar;

		private BGTableEntitiesPagerToolbar pagerToolbar;

		#endregion

		#region Props/funcs
		
		public BGEntitySelection EntitySelection => selection;
        
        public BGTableFocusController FocusController => focusController;

        public BGEntityFilter EntityFilter => filter;

        public BGEntityDeltaFilter EntityDeltaFilter => deltaFilter;

        public BGEntityTextFilter TextFilter => textFilter;

        public bool FilterEnabled { get; set; }

        public BGEntityTableSorter Sorter => sorter;

        public BGPager<BGEntity> Pager => pager;

        public BGDataProtectionUI DataProtectionUi => dataProtectionUi;

        public BGTableEntitiesSetting SettingsGui => settingGui;

        public BGTableShortCutsController ShortCutsController => shortCutsController;

        protected BGTableEntitiesRenderer Renderer => renderer;

        private bool DeltaFilterIsGood() => deltaFilter.On && deltaFilter.State == BGEntityDeltaFilter.DeltaFilterEnum.Removed;

        public BGCustomCellRenderer CustomCellRenderer { get; set; }

        public bool OnlyNotValid { get; set; }

        public virtual BGEntity Owner => null;

        public bool AddingDisabled { get; set; }

        public BGKeyboardNavigationHolder KeyboardNavigationProvider => keyboardNavigationProvider;
        

        #endregion

        #region Abstract

        public abstract BGEntity NewEntity();

        public abstract void AddEntity();

        #endregion

        #region Constructors

        protected BGTableEntities(BGMetaEntity meta, BGEntityViewContext context) : this(meta, context, null)
        {
        }

        protected BGTableEntities(BGMetaEntity meta, BGEntityViewContext context, EditorWindow window)
        {
            Context = context;
            Window = window;
            AssignToContext();
            Meta = meta;


            // This field is readonly, so it is created here rather than in Init, which runs again
            // on rebuild.
            keyboardNavigationProvider = new BGKeyboardNavigationHolder(window);

            Init();
        }

        #endregion

        #region GUI methods

        /// <summary>
        /// Init rebuilds every widget. It runs from the constructor, after a deleted meta is looked
        /// up again, and on settings change. Each call also subscribes to repo events again.
        /// </summary>
        protected void Init()
        {
            var addon = Meta.Repo.Addons.Get<BGAddonModding>();
            BGModdingRepoProtection protection = null;
            if (addon?.EnableCellProtection==true) protection = addon.RepoProtection;

            dataProtectionUi = new BGDataProtectionUI(Meta, protection, InIsGood, MarkColumnsDirty);            

            filter = new BGEntityFilter(Meta);

            FilterEnabled = BGSettingsEditor.Model.GetFilterEnabled(Meta.Id);

            if (FilterEnabled) filter.Execute(false);

            deltaFilter = new BGEntityDeltaFilter(Meta, MarkDataDirty);

            settingGui = new BGTableEntitiesSetting(Meta, FireShouldRebuildTable);

            sorter = new BGEntityTableSorter(Meta);
            sorter.SortFieldValueChanged += OnTableNeedsToBeRebuilt;

            selection = new BGEntitySelection(Meta);

            rowHighLighter.Selection = selection;
            rowHighLighter.ViewSource = this;

            translateFieldNames = BGEditorPrefs.VerticalTab;

            // Passing the previous filter text keeps it across a rebuild. On the first call the
            // value is null.
            textFilter = new BGEntityTextFilter(Meta, textFilter?.Value);
            textFilter.FilterChanged += OnEntitiesCollectionModified;

            shortCutsController = BGEditorPrefs.DisableCopyPasteMode ? null : new BGTableShortCutsController(dataProtectionUi, Window);

            pager = new BGPager<BGEntity>(GetEntitiesCount, pager)
            {
                SizeGetter = () => BGSettingsEditor.Model.EntityPagerSize, SizeSetter = i => { 
	                BGSettingsEditor.Model.EntityPagerSize = i; 
	                BGSettingsEditor.FireChange(); 
                }
            };
            pager.StateChanged += PagerOnStateChanged; 
            
            provider = new BGCachedEntityProvider(PagedEntityProvider);

            // Callers go through the cache. CachedEntityProvider itself recomputes on every call.
            GetEntities = provider.Provide;

            selection.DataChanged += OnEntitiesCollectionModified;
            filter.DataChanged += OnEntitiesCollectionModified;
            sorter.SortChanged += OnEntitiesCollectionModified;

            

            // Cleared first so a failed lookup leaves no renderer from an earlier Init. Any
            // exception from creating or casting the type is logged, and the renderer stays null.
            CustomCellRenderer = null;
            var typeName = BGSettingsEditor.Model.GetCustomCellRenderer(Meta.Id);
            if (!string.IsNullOrEmpty(typeName))
                try
                {
                    var type = BGUtil.GetType(typeName);

                    if (type == null)
                        Debug.LogError("Could not create custom cell renderer from type " + typeName + " . Removing it from settings");

                    else CustomCellRenderer = (BGCustomCellRenderer)Activator.CreateInstance(type);
                }
                catch (Exception e)
                {
                    Debug.Log("Could not create custom cell renderer from type " + typeName + " . Removing it from settings");
                    Debug.LogException(e);
                }

            // The renderer must exist before AddColumns calls Rebuild. AddColumns also marks data
            // dirty, so the Provide call below builds the first page.
            renderer = new BGTableEntitiesRenderer(this);
            AddColumns();

            provider.Provide();

            //watch for repo changes
            WatchRepo(true);
			
			//Batch stuff
			batchToolbar = new BGTableEntitiesBatchToolbar(this);

			selectToolbar = new BGTableEntitiesSelectToolbar(this);
			filterToolbar = new BGTableEntitiesFilterToolbar(this);
			pagerToolbar = new BGTableEntitiesPagerToolbar(this);
		}


		/// <summary>
		///     Provides cached entities list
		/// </summary>
		internal Func<List<BGEntity>> GetEntities;


		internal List<BGEntity> CachedEntityProvider()
		{
			// Without the filter, all entities go into the reused iGetEntities list, which the
			// next call overwrites. The later steps run in this order: custom filter, text filter,
			// delta filter, invalid-only, sort.
			var data = FilterEnabled ? filter.Entities : Meta.EntitiesToList(iGetEntities);

			// Filter and deltaFilter.Filter change the list in place; their results are not
			// reassigned.
			Filter(data);

			//text filter
			data = textFilter.Filter(data);

			//deltaFilter filter
			deltaFilter.Filter(data);

			//Invalid
			if (OnlyNotValid) data = data.FindAll(input => !BGValidation.IsEntityValid(input)).ToList();

			//sort
			if (!FilterEnabled) data = sorter.Sort(data);
			// Lists from the entity filter are never sorted, which is why OnHeaderClick refuses to
			// sort while it is on.
			return data;
		}

		/// <summary>
		///     Entities list, filtered by pager
		/// </summary>
		private List<BGEntity> PagedEntityProvider()
		{
			// The pager runs last, so pages hold only rows that survived every filter.
			var data = CachedEntityProvider();
			data = pager.Filter(data);
			return data;
		}

		/// <summary>
		///     Override this method is you want to provide your own filtering
		/// </summary>
		public virtual void Filter(List<BGEntity> data)
		{
		}

        /// <summary>
        /// Forces a column rebuild on the next Gui and rereads the vertical-tab preference.
        /// </summary>
        public override void Reset()
        {
	        rowHighLighter?.Reset();
	        translateFieldNames = BGEditorPrefs.VerticalTab;
	        csDirty = true;
	        BGRepoWindow.Instance.Repaint();
        }

        public override void Dispose()
        {
	        base.Dispose();
	        WatchRepo(false);
	        sorter.Dispose();
        }

		public override void Gui()
		{
			//Check for metaChange
			if (Meta?.IsDeleted == true)
			{
				// A deleted meta is replaced by the one with the same id in the current repo. If
				// none exists, the table cannot be drawn.
				Meta = BGRepo.I[Meta.Id];

				if (Meta == null) throw new BGSplitPaneDatabase.MetaNotFoundException();

				Init();
			}

			if (Meta == null) throw new BGSplitPaneDatabase.MetaNotFoundException();

			// Columns are rebuilt when the field count changes or a column still refers to a
			// deleted field.
			if (columnsCountRenderer != Meta.CountFields || renderer.HasColumnWithDeletedField) csDirty = true;

			if (csDirty) AddColumns();

			//start highlighter
			rowHighLighter.Started();
			
			//shortcuts
			shortCutsController?.Started();

			// dirty comes from repo events. When only the sort field value changed, rows are not
			// refreshed, so the edited row does not jump. A refresh icon appears in the header
			// instead.
			if (dirty)
			{
				//If only sort field value was changed - skip data refreshment
				if (!csFired) MarkDataDirty();

				dirty = false;
			}


			keyboardNavigationProvider.BeforeGui();

			//get cached entities
			GetEntities();

			try
			{
                // Recording the count before drawing lets OnEntityChange ignore events from edits
                // inside this table that keep the row count unchanged.
                csCount = Meta.CountEntities;
                //Notify that we are drawing
                guiEnter = true;

                EditorGUI.BeginChangeCheck();

                GuiInternal();

                if (EditorGUI.EndChangeCheck() || EvilSort())
				    if (csFired)
				    {
				        provider.SortFieldValueChanged = true;				        
				    }
			}
			finally
			{
                // The finally block resets the per-frame flags even when drawing aborts, for
                // example through GUIUtility.ExitGUI, which throws.
                csCount = Meta.CountEntities;
                //Notify that we are not drawing anymore
                guiEnter = false;
                csFired = false;
                lastChangedFieldId = BGId.Empty;
                // The focus row is cleared only after a Repaint pass, so a RowId set during
                // another event survives until it has been drawn.
                if (BGEditorUtility.EventIsRepaint) focusController.RowId = BGId.Empty;
			}
			

			keyboardNavigationProvider.AfterGui();



			
			// After Select moved the pager, this repaint is aborted once, so the next pass draws
			// at the new page and offset.
			if (pagerIsSynced && BGEditorUtility.EventIsRepaint) 
            {
	            pagerIsSynced = false;
	            GUIUtility.ExitGUI();
            }
            
		}

		private void GuiInternal()
		{
			// header
			GHeader();
			// data
			renderer.Render();
		}

		/// <summary>
		///     Called when gui header is rendering
		/// </summary>
		public virtual void OnHeaderDraw()
		{
		}

		/// <summary>
		///     Subscribes/Unsubscribes on repoChanges
		/// </summary>
		private void WatchRepo(bool bWhat)
		{
			if (bWhat)
				Meta.Repo.Events.OnAnyChange += OnEntityChange;
			else
			{
                // Unsubscribing is skipped when the meta or repo is gone.
                if (Meta==null || Meta.Repo == null) return;
                Meta.Repo.Events.OnAnyChange -= OnEntityChange;
			}
		}


		private void OnEntityChange(object sender, BGEventArgsAnyChange e)
		{
			//We are rendering this table at the moment and entities count is the same - nothing to do
			if (guiEnter && csCount == Meta.CountEntities) return;

			// Any other change only flags the cache. The refresh happens on the next Gui.
			dirty = true;
		}

		private void OnTableNeedsToBeRebuilt()
		{
			csFired = true;
		}
		
		/// <summary>
		///     Called before entity row is drawn
		/// </summary>
		protected internal void EntityStarted(BGEntity entity)
		{
			rowHighLighter.RowStarted(entity);

			// Delta state is computed per row only while the delta indicator is on.
			if (!deltaOn) return;

			iEntity= entity;
			rowAdded = BGDeltaManager.IsAdded(entity);
		}

		protected internal void EntityFinished(BGEntity entity)
		{
			rowHighLighter.RowEnded(entity);
			iEntity = null;
		}

		protected internal void BeforeShowData()
		{
			rowHighLighter.BeforeShowData();
			
			rowRemovedDeltaFilter = DeltaFilterIsGood();
			// These rows no longer exist in the database, so their cells are drawn disabled.
			if (rowRemovedDeltaFilter) GUI.enabled = false;
		}

		protected internal void AfterShowData()
		{	
			rowHighLighter.AfterShowData();
			shortCutsController?.PostProcess();
        }

		#endregion

		#region API/Events

		/// <summary>
		///     Id of the field with recent modification
		/// </summary>
		public BGId LastChangedFieldId { set => lastChangedFieldId = value; }

		/// <summary>
		///     Id of the entity which matches with recent modification anchor
		/// </summary>
		public BGId LastEditRequestEntityId { get; set; }

		/// <summary>
		///     Id of the field which matches with recent modification anchor
		/// </summary>
		public BGId LastEditRequestFieldId { get; set; }

		/// <summary>
		///     Assigns this table to context
		/// </summary>
		public void AssignToContext()
		{
			Context.Widget = this;
		}

		#endregion

		#region Columns

		/// <summary>
		///     Add columns based on meta
		/// </summary>
		public virtual void AddColumns()
		{
			csDirty = false;

			// The field count is remembered so Gui can detect added or removed fields.
			columnsCountRenderer = Meta.CountFields;
			deltaOn = BGDeltaManager.IndicatorOn;
			if (deltaOn) iSavedMeta = BGDeltaManager.SavedRepo[Meta.Id];

			renderer.Rebuild();

			MarkDataDirty();
		}

		/// <summary>
		///     Create column
		/// </summary>
		public virtual BGTableView<BGEntity>.Column ColumnProvider(BGField field, BGFieldManagerA editor)
		{
			return null;
		}

		/// <summary>
		///     Mark filter dirty, if filtering was enabled
		/// </summary>
		public void MarkFilterDirty()
		{
			if (FilterEnabled) filter.MarkDataDirty();
		}
		

		/// <summary>
		///     Removes entity from database or restores entity, shown by removed delta filter
		/// </summary>
		internal void RemoveRow(BGEntity entity)
		{
			// In removed-delta mode the row belongs to the saved copy. Removing it re-creates an
			// entity with the same id and copies the values of matching fields. Otherwise the
			// entity is deleted and the selection updated.
			if (rowRemovedDeltaFilter)
			{
				var newEntity = Meta.NewEntity(entity.Id);

				BGRepoDeltaUtils.ForEachMatchingField(Meta, entity.Meta,
					(field, field1) => field.CopyValue(field1, entity.Id, entity.Index, newEntity.Id));

			}
			else
			{
				entity.Delete();
				
				selection.Update();
			}


			MarkDataDirty();
			MarkFilterDirty();
			// GUIUtility.ExitGUI below throws, so all bookkeeping must happen before it.
			BGEditorUtility.ResetHotControl();

            //Exit from OnGUI loop. It si needed, because I could be removed from there
            GUIUtility.ExitGUI();
		}
		#endregion
		
		
		/// <summary>
		///     Header's gui
		/// </summary>
		private void GHeader()
		{
			BGEditorUtility.Horizontal(HeaderRow);

			BGEditorUtility.Horizontal(ControlsRow);

			if (FilterEnabled) filter.Gui();
		}

		#region New row API

		/// <summary>
		///     Called after new entity was created
		/// </summary>
		protected internal void AfterAdding()
		{
			// The cache is refreshed so the new row is included. The last entity by index is then
			// taken as the new one and focused.
			provider.RefreshRequested = true;

			provider.Provide();
            // Focusing is skipped when the meta is null or holds no entities.
            if (Meta?.CountEntities > 0)
            {
	            var entity = Meta.GetEntity(Meta.CountEntities - 1);
	            focusController.RowId = entity.Id;

	            var pointer = CreatePointer();
	            pointer.EntityId = entity.Id;
	            //if popups appear - do not perform scoll
	            if (BGRepoWindow.Active) BGEntityNavigation.Navigate(pointer, BGEntityNavigation.EffectOrigin.Buttons);

                if (BGEditorPrefs.ShowPopupEditorOnAdd) BGEntityEditWindow.OpenWindow(entity);
            }


            BGEditorUtility.ResetHotControl();
		}

		#endregion

		/// <summary>
		///     Triggers data redraw, on next gui frame
		/// </summary>
		public virtual void MarkDataDirty()
		{
			provider.RefreshRequested = true;
		}

		/// <summary>
		///     Called on selection/fitler modification
		/// </summary>
		private void OnEntitiesCollectionModified()
		{
			MarkDataDirty();
			BGRepoWindow.RepaintInstance();
		}

		/// <summary>
		///     Is data protected from data modification?
		/// </summary>
		private bool InIsGood() => deltaOn;

		/// <summary>
		///     Marks columns dirty
		/// </summary>
		private void MarkColumnsDirty() => csDirty = true;

		/// <summary>
		///     Reread database edit setting on database change
		/// </summary>
		private void FireShouldRebuildTable()
		{
			Init();
			BGRepoWindow.RepaintInstance();
		}

		#region Getters for renderer

		/// <summary>
		/// The pager gets the total entity count of the meta, not the filtered count.
		/// </summary>
		private int GetEntitiesCount() => Meta.CountEntities;

		#endregion

		#region State

		/// <summary>
		///     Fired on pager state change
		/// </summary>
		private void PagerOnStateChanged()
		{
			// A pager change alters which rows are shown, so the cached height is dropped.
			renderer.ResetHeight();
			OnEntitiesCollectionModified();
		}

		#endregion

		#region Control panels

		private void HeaderRow()
		{
			if (!DisableNavigationButtons) BGEntityNavigation.Gui(this);

			GUILayout.Label(Meta.Name, BGStyle.TableName);

			OnHeaderDraw();

			if (OnHeaderDrawAction == null) GUILayout.FlexibleSpace();
			else OnHeaderDrawAction();

			BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.Buttons);
		}
		#endregion

		private void ControlsRow()
		{
            batchToolbar.Gui();
		
			GUILayout.Space(3);
            selectToolbar.Gui();

			GUILayout.Space(3);
            filterToolbar.Gui();

			GUILayout.Space(3);
            pagerToolbar.Gui();

			GUILayout.Space(3);
            deltaFilter.Gui();
            dataProtectionUi.Gui();
			
            MoreControls();

			GUILayout.FlexibleSpace();
		}
		
		public virtual void MoreControls()
		{
			
		}

        #region IBGTableEntities

        public virtual void GetRowsForBatchDelete(int startRow, int endRow, HashSet<BGEntity> entities)
        {
            // The range is inclusive and uses meta index order, not view order. Protected rows are
            // skipped only while delta is on. The set ignores duplicates.
            for (var i = startRow; i <= endRow; i++)
            {
                var entity = Meta[i];
                if (deltaOn && dataProtectionUi.IsDeleteDisabled(entity.MetaId, entity.Id)) continue;
                entities.Add(entity);
            }
        }

        public virtual void OnHeaderClick(int index)
        {
            BGEditorUtility.ExitIf(FilterEnabled, "You Can sort only if filter is turned off");

            // Reset and ExitGui run only when the sorter reports that the sort changed.
            if (!sorter.OnHeaderClick(renderer.GetColumn(index).column)) return;

            Reset();
            BGEditorUtility.ExitGui();
        }

        /// <summary>
        ///     Draws field validation and small "refresh" icon next to field which is used for sorting
        /// </summary>
        protected internal void OnHeaderDraw(int index, Rect rect)
        {
            var column = renderer.GetColumn(index).column;
            if (column == null || column.IsServiceColumn || column is BGColumnEntityIdWithMenu) return;

            if (!(column is BGFieldColumnI columnI)) return;

            var field = columnI.Field;
            if (field == null) return;

            if (BGValidation.On)
                BGValidation.ShowFieldValid(field.Id, true);

            // The refresh icon appears only on the sort column, and only after the sort field
            // value changed.
            if (field.Id != sorter.SortFieldId) return;

            if (provider.SortFieldValueChanged)
            {
                //Draw refresh button
                var size = rect.height - 2;
                // A square icon, right-aligned with a 1 px inset. A 20 px header gives an 18x18
                // icon at x = xMax - 18, y + 1.
                var refreshRect = new Rect(rect)
                {
                    width = size,
                    height = size,
                    x = rect.xMax - size,
                    y = rect.y + 1
                };

                GUI.DrawTextureWithTexCoords(refreshRect,
                    BGBinaryResources.BGButtonReload.Texture, new Rect(0, 0, 1, 1));

                if (Event.current.type == EventType.MouseDown && refreshRect.Contains(Event.current.mousePosition))
                {
                    MarkDataDirty();
                    BGEditorUtility.ResetHotControl();
                    // Consuming the event keeps the same click from also reaching the header.
                    Event.current.Use();
                }
            }
        }

        public virtual BGColumnEntityIdWithMenu.MenuOption[] GetIdMenuOptions()
        {
            return null;
        }

        public static void ForEachSelectedObject(Action<GameObject> action)
        {
            var gameObjects = Selection.gameObjects;

            BGEditorUtility.ExitIf(gameObjects == null || gameObjects.Length == 0, "No Gameobject is selected");

            foreach (var o in gameObjects) action(o);
        }

        /// <summary>
        ///     Select entity: focus table on specified entity, pager over entities, update table selection, etc.
        /// </summary>
        public void Select(BGEntity entity)
        {
            BGEditorUtility.ResetHotControl();
            BGEditorUtility.ResetKeyboardControl();

            LastEditRequestEntityId = entity.Id;

            var list = CachedEntityProvider();
            var index = list.IndexOf(entity);
            // An entity hidden by filters only updates LastEditRequestEntityId.
            if (index == -1) return;

            pager.Sync(entity, list);

            // This is the offset within the page. With index 57, page size 20 and page 2, the
            // offset is 57 - 40 = 17.
            renderer.SetOffset(index - pager.PageSize * pager.Page);

		    pagerIsSynced = true;
		}

		/// <summary>
		///     Creates pointer to this table
		/// </summary>
		public virtual BGEntityNavigation.RowPointer CreatePointer()
		{
			return new BGEntityNavigation.RowPointer(Meta.Id, LastEditRequestEntityId);
		}

		#endregion

		#region Export

		/// <summary>
		///     To State
		/// </summary>
		public virtual void To(BGRepoGuiState state)
		{
			// All nested and reverse-relation fields are cleared, so From restores this plain
			// table.
			state.DatabasePage = pager.Page;
			state.DatabaseCurrentEntityId = LastEditRequestEntityId.ToString();
			state.Nested = null;
			state.RRelationId = null;
			state.RRelationTopMetaId = null;

			state.RRelationMetaId = null;

			state.RRelationOwnerMetaId = null;
			state.RRelationOwnerEntityId = null;
		}

		/// <summary>
		///     From state
		/// </summary>
		public virtual void From(BGRepoGuiState state)
		{
			//Nested table
			if (state.Nested != null && state.Nested.Length != 0)
			{
				// The last nested entry is the innermost table. A missing meta or owner silently
				// stops the restore.
				pager.Page = state.DatabasePage;

				var last = state.Nested[state.Nested.Length - 1];
				var metaId = last.MetaId;
				var meta = BGRepo.I.GetMeta(BGId.Parse(metaId)) as BGMetaNestedContract;
				if (meta == null) return;

				var ownerEntity = meta.Owner.GetEntity(BGId.Parse(last.OwnerId));
				if (ownerEntity == null) return;

                var tableNested = new BGTableNested(Context, ownerEntity,  meta.OwnerRelation, null, null);

				tableNested.Pager.Page = last.Page; //restore page

				if (BGId.TryParse(state.DatabaseCurrentEntityId, out var editId))
				{
					tableNested.LastEditRequestEntityId = editId;
				}

				if (Context.parentView != null) Context.parentView.Delegate = tableNested;
                return;
			}

			//Reverse relation pseudo Nested table
			if (BGId.TryParse(state.RRelationMetaId, out var metaId2) &&
			    BGId.TryParse(state.RRelationId, out var fieldId) &&
			    BGId.TryParse(state.RRelationOwnerEntityId, out var ownerId) &&
			    BGId.TryParse(state.RRelationOwnerMetaId, out var topMetaId))
			{
				// This branch runs only when all four ids parse.
				var meta2 = BGRepo.I.GetMeta(metaId2);
				var field = meta2?.GetField(fieldId, false) as BGAbstractRelationI;
				if (field == null) return;

				var ownerMeta = BGRepo.I.GetMeta(topMetaId);
				var entity = ownerMeta?.GetEntity(ownerId);
				if (entity == null) return;

				var table = BGReverseRelationColumn.GetRelationTable(field, entity, Context.parentView);
				table.pager.Page = state.DatabasePage;

				if (BGId.TryParse(state.DatabaseCurrentEntityId, out var gotoId)) table.LastEditRequestEntityId = gotoId;

				if (Context.parentView != null) Context.parentView.Delegate = table;
				return;
			}

			// Plain table: only the edited entity and the page are restored.
			if (BGId.TryParse(state.DatabaseCurrentEntityId, out var goId))
				LastEditRequestEntityId = goId;

			pager.Page = state.DatabasePage;
		}

		#endregion
	}
}
