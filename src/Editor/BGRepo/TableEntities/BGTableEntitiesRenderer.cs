/*
 * Draws a virtualized, scrollable entity grid in the Unity editor with immediate-mode GUI. It has
 * a header row, optional pinned columns on the left with their own vertically synced scroll area,
 * and a main grid where only the rows and columns inside the viewport are drawn, padded by blank
 * space for the rest. Each Render call measures the viewport and resets the virtual view port from
 * row height, column lists and entity count. On Layout events it also recomputes the visible
 * column slice that the later events of the same frame reuse. Rebuild must run before Render to
 * fill the column lists. Mouse input on the headers drives column-width and row-height resizing or
 * a header click callback.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGTableEntitiesRenderer
	{
		#region fields
		/// <summary>
		/// Owner of the grid: supplies the entities, the table metadata, the settings and the
		/// per-entity and header callbacks.
		/// </summary>
		private readonly BGTableEntities table;
		/// <summary>
		/// Holds the visible row and column range plus blank spacing (top, bottom, left, right); it
		/// is recomputed at the start of every Render.
		/// </summary>
		private readonly BGVirtualTableViewPort viewPort;
		/// <summary>
		/// Handles column-width dragging, fed one header rect per column from the cached header
		/// rects.
		/// </summary>
		private readonly BGTableViewResizer<BGEntity> resizer = new BGTableViewResizer<BGEntity>();
		/// <summary>
		/// Handles row-height dragging over the header band; results arrive through
		/// RowHeightChanged.
		/// </summary>
		private readonly BGTableViewHeightResizer heightResizer = new BGTableViewHeightResizer();
		/// <summary>
		/// Header row height in pixels, used both for header labels and for the header scroll area.
		/// </summary>
		private const float HeaderHeight = 22;
		#endregion


		#region ctor

		public BGTableEntitiesRenderer(BGTableEntities table)
		{
			this.table = table;
			// Created before the view port because the view port is built around this same scroll
			// view.
			scrollView = new BGScrollView();
			scrollView.OnChange+= BGEditorUtility.ResetKeyboardControl;
			viewPort = new BGVirtualTableViewPort(scrollView, BGEditorUtility.ResetKeyboardControl);

			// Saved ids of pinned columns for this table, read once per renderer; IsPinned copes
			// with a null or empty list.
			pinnedColumnIds = BGSettingsEditor.Model.GetPinnedColumns(table.Meta.Id);

        }
        #endregion


        #region public
        public void Render()
		{
			resizer.CheckCancellation();
			heightResizer.CheckCancellation();

			var size = ViewportSize;
			// Entities are fetched anew on every Render, and their count sizes the virtual view
			// port.
			var data = table.GetEntities.Invoke();

			viewPort.Reset(GetRowHeight(table.Meta.Id), size.x, size.y, columns, pinnedColumns, data.Count);

			if (BGEditorUtility.EventIsLayout)
			{
				// The visible column slice is rebuilt only on Layout, so the Repaint and input
				// events that follow draw the same controls, as IMGUI requires. For example,
				// fromColumn 3, toColumn 10 and 8 main columns give count 5, which is columns 3 to
				// 7; a count of zero or less leaves the grid empty.
				gridColumns.Clear();
				var count = Math.Min(viewPort.toColumn, columns.Count) - viewPort.fromColumn;
				if (count > 0) gridColumns.AddRange(columns.GetRange(viewPort.fromColumn, count));

				// FrameStart on Layout pairs with FrameEnd on Repaint, bracketing one GUI frame
				// for the custom cell renderer.
				table.CustomCellRenderer?.FrameStart();
			}
			//remember position
			position = scrollView.Position;
			// prevPosition is captured only on Layout. Any scroll change after that point,
			// including the pinned-area sync in RenderData, makes the Repaint branch request
			// another repaint.
			if (BGEditorUtility.EventIsLayout) prevPosition = position;


			//render
			BGEditorUtility.Vertical(() =>
				{
					RenderHeaders();
					
					table.BeforeShowData();

					RenderData(data, viewPort.viewPortWidth, size.x, size.y);
					
					table.AfterShowData();

					// Draws the fading shadow strip along the right edge of the pinned header,
					// stretched over the header and grid height; this runs only on Repaint because
					// it only paints.
					if (pinnedColumns.Count > 0 && BGEditorUtility.EventIsRepaint) GUI.DrawTextureWithTexCoords(new Rect(savedPinedRect.xMax, savedPinedRect.y, Texture.width, size.y + 26), Texture, new Rect(0,0,1,1));
				}
				, BGEditorUtility.GetOptions(size.x, size.y + BGEditorUtility.MinRowHeight));
			

			if (BGEditorUtility.EventIsRepaint)
			{
				// Scrolling moved since Layout, so the window is repainted again to draw the new
				// offset.
				if (prevPosition != position) (table.Window ?? BGRepoWindow.Instance).Repaint();
				table.CustomCellRenderer?.FrameEnd();
			}
		}

		public void SetOffset(int rows)
		{
			// Scrolls vertically to a row; for example, a row height of 20 and rows 5 give y =
			// 100, and the horizontal offset resets to 0.
			scrollView.Position = new Vector2(0,GetRowHeight(table.Meta.Id) * rows);
        }

		public void Clear()
		{
			// Only the main list is cleared here; FixColumns empties the pinned list.
			columns.Clear();
		}

		public void Rebuild()
		{
			Clear();
			// This local list shadows the field; it is sorted by the saved column order before
			// pinned columns are split out.
			var columns = new BGColumnsProvider(table, table.ColumnProvider).GetColumns();
			table.SettingsGui.ColumnOrder.Sort(columns);
			foreach (var column in columns)
			{
				Add(column);

				//perform post processing, skip I columns
				if (!(column.column is BGFieldColumnI)) column.column.AddGui((entity, context) =>
				{
					table.rowHighLighter.FieldPostProcess(entity, context, column.column);
				});
			}

			// Runs after all columns are added, so pinned ones can be moved out of the main list.
			FixColumns();
		}

		//fix pinned columns
		private void FixColumns()
		{
			pinnedColumns.Clear();

			// Walks backwards so RemoveAt does not shift unvisited items. This collects pinned
			// columns in reverse order, so they are sorted again when there are two or more.
			for (var i = columns.Count - 1; i >= 0; i--)
			{
				var column = columns[i];
				if (!IsPinned(column)) continue;
				columns.RemoveAt(i);
				pinnedColumns.Add(column);
			}
			if(pinnedColumns.Count>1) table.SettingsGui.ColumnOrder.Sort(pinnedColumns);
		}

		private bool IsPinned(BGTableEntitiesColumn column)
		{
			if (pinnedColumnIds == null || pinnedColumnIds.Count == 0) return false;
			// A hidden column is never treated as pinned and stays in the main list.
			if(column.column.IsHidden?.Invoke() == true) return false;
			var columnId = column.ColumnId;
			for (var i = 0; i < pinnedColumnIds.Count; i++)
			{
				if (pinnedColumnIds[i] == columnId) return true;
			}
			return false;
		}
		
		// heights can be changed by heightResizer behavior
		public void ResetHeight()
		{
			// Only the vertical scroll resets, because the row height change alters the total
			// height; the horizontal offset is kept.
			position = new Vector2(position.x, 0);
			scrollView.Position = position;
		}

		public int ColumnCount => pinnedColumns.Count + columns.Count;

		public bool HasColumnWithDeletedField
		{
			get
			{
				foreach (var column in columns)
				{
					if (!(column.column is BGColumnField columnField)) continue;
					if (columnField.Field?.IsDeleted ?? false) return true;
				}
				
				foreach (var column in pinnedColumns)
				{
					if (!(column.column is BGColumnField columnField)) continue;
					if (columnField.Field?.IsDeleted ?? false) return true;
				}
				
				return false;
			}
		}

		public BGTableEntitiesColumn GetColumn(int index)
		{
			// Columns share one index space with pinned columns first; for example, with 2 pinned
			// columns, index 5 maps to columns[3].
			return pinnedColumns.Count > index ? pinnedColumns[index] : columns[index - pinnedColumns.Count];
		}

        public BGTableEntitiesColumn Add(BGTableEntitiesColumn column)
        {
	        columns.Add(column);
	        return column;
        }

        public void Delete(int index)
        {
	        // Uses the same pinned-first index space as GetColumn.
	        if (pinnedColumns.Count > index)
	        {
		        pinnedColumns.RemoveAt(index);
	        }
	        else
	        {
		        columns.RemoveAt(index - pinnedColumns.Count);

	        }
        }
        #endregion

        #region private
		
		//grid
		private readonly List<BGTableEntitiesColumn> gridColumns = new List<BGTableEntitiesColumn>();
        private void RenderData(List<BGEntity> data, float windowViewPortWidth, float width, float height)
		{
			// Column resets happen only on Layout, once per frame, and only for pinned columns and
			// the visible grid slice.
			if (BGEditorUtility.EventIsLayout)
			{
				//clear resized pinned ones
				foreach (var column in pinnedColumns)
				{
					column.Reset();
				}

				//clear resized ones
				foreach (var column in gridColumns)
				{
					column.Reset();
				}
			}

			if(pinnedColumns.Count>0)
			{
				// Pinned columns get a fixed-width vertical strip beside the main grid; the main
				// grid's vertical is opened after the pinned strip and closed at the end.
				EditorGUILayout.BeginHorizontal();
				EditorGUILayout.BeginVertical(GUILayout.Width(pinnedColumnsWidth));

				// The pinned area has no scrollbars and takes its vertical offset from the grid.
				// If the user scrolls it directly, the returned offset differs, and on Layout that
				// offset is pushed back into the main scroll view; the 0.1 threshold ignores float
				// noise.
				var offset = EditorGUILayout.BeginScrollView(new Vector2(0, position.y), GUIStyle.none, GUIStyle.none, GUILayout.Width(pinnedColumnsWidth));
				if (BGEditorUtility.EventIsLayout && Math.Abs(offset.y - position.y) > 0.1f)
				{
					position = new Vector2(position.x, offset.y);
					scrollView.Position = new Vector2(scrollView.Position.x, position.y);
				}
				RenderColumns(data, pinnedColumns, false);
				GUILayout.Space(20);
				EditorGUILayout.EndScrollView();

				EditorGUILayout.EndVertical();
				EditorGUILayout.BeginVertical();
			}

			//main grid
			if (width > viewPort.pinnedWidth + 20) 
				scrollView.Gui(() =>
				{
					RenderColumns(data, gridColumns, true);

					BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.TableRelation);
				}, false, false, BGEditorUtility.GetOptions(windowViewPortWidth, height));

			if (pinnedColumns.Count > 0)
			{
				EditorGUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				EditorGUILayout.EndHorizontal();
			}
		}

        private void RenderColumns(List<BGEntity> data, List<BGTableEntitiesColumn> columns, bool additionalSpace = false)
        {
	        // Blank space stands in for rows above the viewport, keeping the scrollable height
	        // equal to the full row count.
	        if (viewPort.spaceTop > 0) RenderBlank(viewPort.totalWidth, viewPort.spaceTop);
	        // translateFieldNames switches to column-major drawing, where each column is a
	        // vertical strip of its visible rows; otherwise rows are drawn one horizontal line at
	        // a time.
	        if (table.translateFieldNames)
	        {
		        BGEditorUtility.Horizontal(() =>
		        {
			        // Left and right padding apply only to the main grid, where additionalSpace is
			        // true, because only it is virtualized horizontally.
			        if (additionalSpace && viewPort.spaceLeft > 0) GUILayout.Space(viewPort.spaceLeft);

			        RenderColumnsByColumn(data, columns);

			        if (additionalSpace && viewPort.spaceRight > 0)
			        {
				        GUILayout.Space(viewPort.spaceRight);
			        }
			        else
			        {
				        GUILayout.FlexibleSpace();
			        }
		        });
	        }
	        else
	        {
		        RenderColumnsByRow(data, columns, additionalSpace);
	        }

	        if (viewPort.spaceBottom > 0) RenderBlank(viewPort.totalWidth, viewPort.spaceBottom);
	        
	        // After all visible rows, OnComplete runs for each non-hidden column that defines it,
	        // on every GUI event.
	        foreach (var column in columns)
	        {
		        if (column.column.OnComplete == null) continue;
		        if (column.column.IsHidden != null && column.column.IsHidden()) continue;
		        column.column.OnComplete();
	        }
        }

        private void RenderColumnsByColumn(List<BGEntity> data, List<BGTableEntitiesColumn> columns)
        {
	        for (var i = 0; i < columns.Count; i++)
	        {
		        var column = columns[i];
		        if (column.column.IsHidden != null && column.column.IsHidden()) continue;

		        //height for the column is simple
		        BGEditorUtility.Vertical(() =>
		        {
			        // Rows run from fromRow to the smaller of toRow and the entity count; for
			        // example, fromRow 40, toRow 60 and 50 entities draw rows 40 to 49.
			        for (var ind = viewPort.fromRow; ind < data.Count && ind < viewPort.toRow; ind++)
			        {
				        var entity = data[ind];
				        // In column mode EntityStarted and EntityFinished wrap every cell, so they
				        // fire once per column for each entity.
				        table.EntityStarted(entity);
				        BGEditorUtility.Horizontal(() =>
				        {
					        column.Show(entity);
				        });
				        table.EntityFinished(entity);
			        }
		        }, column.context.Options);
	        }
        }

        private void RenderColumnsByRow(List<BGEntity> data, List<BGTableEntitiesColumn> columns, bool additionalSpace)
        {
	        for (var ind = viewPort.fromRow; ind < data.Count && ind < viewPort.toRow; ind++)
	        {
		        var entity = data[ind];
		        table.EntityStarted(entity);
		        BGEditorUtility.Horizontal(() =>
		        {
			        if (additionalSpace && viewPort.spaceLeft > 0) GUILayout.Space(viewPort.spaceLeft);

			        for (var i = 0; i < columns.Count; i++)
			        {
				        var column = columns[i];
				        if (column.column.IsHidden != null && column.column.IsHidden()) continue;
				        column.Show(entity);
			        }

			        // Pinned columns in row mode get no trailing space, unlike column mode, which
			        // always adds flexible space when no right padding applies.
			        if (additionalSpace)
			        {
				        if (viewPort.spaceRight > 0)
				        {
					        GUILayout.Space(viewPort.spaceRight);
				        }
				        else
				        {
					        GUILayout.FlexibleSpace();
				        }
			        }
		        });
		        table.EntityFinished(entity);
	        }
        }

        //simple box with fixed width and height
        private static void RenderBlank(float viewPortWidth, float height)
        {
	        // Space is reserved on every event to keep layout consistent, but the texture is drawn
	        // only on Repaint.
	        var rect = GUILayoutUtility.GetRect(viewPortWidth, height, BGEditorUtility.GetOptions(viewPortWidth, height));
	        if (!BGEditorUtility.EventIsRepaint) return;
            GUI.DrawTexture(rect, BGStyle.GuiSkin == BGGuiSkin.Dark ? Texture2D.blackTexture : Texture2D.whiteTexture, ScaleMode.StretchToFill);
        }


        //position
        private Vector2 position;
		private Vector2 prevPosition;
        #region headers
        private readonly BGScrollView scrollView;
		
		private Rect savedPinedRect;
		private Texture2D headerTexture;
		
		/// <summary>
		/// Created once and cached: a 3x1 gradient whose alpha falls by 0.4/3 per pixel, giving
		/// about 0.4, 0.27 and 0.13. It is white on the dark skin and black otherwise.
		/// </summary>
		private Texture2D Texture
		{
			get
			{
				if (headerTexture != null) return headerTexture;

				headerTexture = new Texture2D(3, 1);
				var color = BGStyle.GuiSkin == BGGuiSkin.Dark ? new Color(1, 1, 1, 0.4f) : new Color(0, 0, 0, 0.4f);
				var factor = color.a / headerTexture.width;
				for (var i = 0; i < headerTexture.width; i++)
				{
					headerTexture.SetPixel(i, 0, new Color(color.r, color.g, color.b, color.a));
					color.a -= factor;
				}
				headerTexture.Apply();
				return headerTexture;
			}
		}

		/// <summary>
		/// Sums pinned widths, truncating each to int; for example, 100.6 and 50.7 give 150.
		/// </summary>
		private int pinnedColumnsWidth
		{
			get
			{
				var width = 0;
				foreach (var column in pinnedColumns)
				{
					width += (int) column.column.Width;
				}
				return width;
			}
		}

		//rendering
        private void RenderHeaders()
        {
	        // Header layout mirrors RenderData's horizontal and vertical nesting so the headers
	        // line up over their columns.
	        if (pinnedColumns.Count > 0)
	        {
		        EditorGUILayout.BeginHorizontal();
		        EditorGUILayout.BeginVertical();
		        EditorGUILayout.BeginHorizontal();
		        RenderHeader(0, pinnedColumns);
		        // Kept for the Repaint pass, which places the pinned shadow at this rect's right
		        // edge.
		        savedPinedRect = GUILayoutUtility.GetLastRect();
		        EditorGUILayout.EndHorizontal();
		        EditorGUILayout.EndVertical();
		        EditorGUILayout.BeginVertical();
	        }


	        // The header scrolls horizontally with the grid's x offset and shows no scrollbars.
	        GUILayout.BeginScrollView(new Vector2(position.x, 0), GUIStyle.none, GUIStyle.none, GUILayout.Height(HeaderHeight));
			
	        BGEditorUtility.Horizontal(() =>
	        {
		        if (viewPort.spaceLeft > 0) GUILayout.Space(viewPort.spaceLeft);

		        // Grid header indexes start after the pinned columns plus the first visible
		        // column, so they match GetColumn's index space.
		        RenderHeader(pinnedColumns.Count + viewPort.fromColumn, gridColumns, true, pinnedColumns.Count > 0);
	        });
	        
	        GUILayout.EndScrollView();

	        if (pinnedColumns.Count > 0)
	        {
		        EditorGUILayout.EndVertical();
		        GUILayout.FlexibleSpace();
		        EditorGUILayout.EndHorizontal();
	        }
        }

        /// <summary>
        /// Shared scratch list, cleared before and after use, holding one rect per header in column
        /// order; hidden columns get an empty rect so positions stay aligned.
        /// </summary>
        private static readonly List<Rect> cachedHeaderRects = new List<Rect>();
        private void RenderHeader(int fromColumn, List<BGTableEntitiesColumn> columns, bool dummySpace = false, bool lastDummy = false)
        {
	        cachedHeaderRects.Clear();
	        
	        // If several headers report a click, the last one wins.
	        int clickedIndex = -1;
	        
	        for (var ind = 0; ind < columns.Count; ind++)
	        {
		        var index = ind + fromColumn;

		        var clicked = RenderHeader(columns[ind], index, dummySpace);
		        if (clicked) clickedIndex = index;
	        }

	        if (dummySpace) GUILayout.Space(20);

	        var resized = false;
	        
	        // Row-height dragging is handled on one header band only: the pinned band when pinned
	        // columns exist, otherwise the grid band.
	        if (!lastDummy)
	        {
		        heightResizer.Start(GetRowHeight(table.Meta.Id));
		        if (cachedHeaderRects.Count > 0)
		        {
			        var mouseDown = Event.current.type == EventType.MouseDown;
			        // The drag area spans from the first header rect to the last one.
			        Rect rect0 = new Rect(cachedHeaderRects[0]), rect1 = new Rect(cachedHeaderRects[cachedHeaderRects.Count-1]);
			        resized = heightResizer.Process(RowHeightChanged,
				        new Rect(rect0.x, rect0.y, rect1.xMax - rect0.x, rect1.yMax - rect0.y), mouseDown);
		        }
	        }

	        //column width
	        for (var ind = 0; ind < columns.Count; ind++)
            {
	            var index = ind + fromColumn;
	            // Maps back through the global index. For the grid header this resolves to
	            // columns[fromColumn + ind], the same column as gridColumns[ind]; for pinned
	            // headers, fromColumn is 0.
	            var column = GetColumn(index).column;
	            if (column.IsHidden != null && column.IsHidden()) continue;
	            if (column.IsServiceColumn || column.SetWidth == null) continue;
                // Process is evaluated before the OR, so every column still gets its resize
                // handling after an earlier column reports a resize.
                resized = resizer.Process(column, cachedHeaderRects[ind]) || resized;
	        }
	        
	        // A header click is dropped when any resize consumed this event, so dragging a border
	        // does not also trigger the click action.
	        if (clickedIndex >= 0 && !resized) table.OnHeaderClick(clickedIndex); 
	        
	        cachedHeaderRects.Clear();
        }

        //render column header, return true if mouse down event is within header, false otherwise
        private bool RenderHeader(BGTableEntitiesColumn picked, int index, bool gridHeader)
        {
	        var clicked = false;
	        
	        var column = picked.column;
	        var context = picked.context;

	        if (column.IsHidden?.Invoke() == true)
	        {
		        // An empty rect keeps cachedHeaderRects aligned with the column list.
		        cachedHeaderRects.Add(new Rect());
		        return false;
	        }

	        var width = column.Width;
	        context.ColumnIndex = index;
	        context.ColumnsCount = ColumnCount;

	        // The cell context width is refreshed only when it differs from the column width by
	        // more than 0.1.
	        if (Math.Abs(context.Width - width) > 0.1) context.Set(width, context.Height);

	        if (width > 0)
	        {
		        GUILayout.Label(
			        new GUIContent(BGTableView<BGEntity>.CutName(column.Name, width), column.Tooltip?.Invoke()),
			        GetHeaderStyle(index), BGEditorUtility.GetOptions(width, HeaderHeight));
		        var rect = GUILayoutUtility.GetLastRect();

		        // Pinned headers, where gridHeader is false, get the pin icon 2 pixels inside
		        // their top-left corner.
		        if (!gridHeader && BGEditorUtility.EventIsRepaint)
		        {
			        var texture = BGBinaryResources.BGPinned.Texture;
			        GUI.DrawTexture(new Rect(rect.x + 2, rect.y + 2,
				        texture.width, texture.height), texture);
		        }

		        table.OnHeaderDraw(index, rect);
		        column.OnHeaderDraw?.Invoke(rect);

		        if (Event.current.type == EventType.MouseDown && rect.Contains(Event.current.mousePosition))
			        clicked = true;
	        }

	        cachedHeaderRects.Add(GUILayoutUtility.GetLastRect());

	        return clicked;
        }

        private GUIStyle GetHeaderStyle(int index)
        {
	        //if filter is enabled we can't display custom header color
	        if (table.FilterEnabled) return GetStyle(index);
	        
	        //try to get color from comparator
	        var comparator = table.Sorter.GetTableHeaderStyle(GetColumn(index).column);
	        return comparator ?? GetStyle(index);
        }
        private GUIStyle GetStyle(int index)
        {
	        if (index != columns.Count - 1) return BGStyle.CellHeaderLTB;
	        return BGStyle.CellHeader;
        }

        #endregion

        #region RowHeight

        /// <summary>
        /// The stored per-table row height is passed through the height resizer's clamping before
        /// use.
        /// </summary>
        internal static float GetRowHeight(BGId tableId) => BGTableViewHeightResizer.ClampedHeight(BGSettingsEditor.Model.GetRowHeight(tableId));

        /// <summary>
        /// Called by the height resizer; it sets the new height on every column context, pinned and
        /// main, then saves it for this table.
        /// </summary>
        private void RowHeightChanged(float height)
        {
	        foreach (var column in pinnedColumns)
	        {
		        column.context.Set(column.context.Width, height);
	        }

	        foreach (var column in columns)
	        {
		        column.context.Set(column.context.Width, height);
	        }

	        BGSettingsEditor.Model.SetRowHeight(table.Meta.Id, height);
        }
		
		#endregion

		#region columns

		private readonly List<BGTableEntitiesColumn> pinnedColumns= new List<BGTableEntitiesColumn>(); 
		private readonly List<BGTableEntitiesColumn> columns = new List<BGTableEntitiesColumn>();

		private readonly List<string> pinnedColumnIds;



		#endregion

		#region size
        //need if window is resized
        private Vector2 ViewportSize
        {
	        get
	        {
		        // Falls back to the repo window singleton when the table has no window of its own.
		        var window = table.Window ?? BGRepoWindow.Instance;
		        float width, height;
		        var repoWindow = window as BGRepoWindow;
		        if (repoWindow != null)
		        {
			        // Inside the repo window, the left panel and a 14-pixel margin are subtracted;
			        // for example, 1200 wide with a 300-pixel left panel gives 886.
			        width = repoWindow.position.size.x - BGSettingsEditor.Model.DatabaseLeftWidth - 14;
			        height = repoWindow.SplitPaneHeight - 74;
		        }
		        else
		        {
			        // Other windows use the table's size provider if present, otherwise the full
			        // window size.
			        if (table.ViewportSizeProvider != null)
			        {
				        var size = table.ViewportSizeProvider();
				        width = size.x;
				        height = size.y;
			        }
			        else
			        {
				        width = window.position.width;
				        height = window.position.height;
			        }
		        }

		        // An active filter takes 50 pixels of height; for example, 500 becomes 450.
		        if (table.FilterEnabled) height -= 50;
		        return new Vector2(width, height);
	        }
        }
   

		#endregion
		#endregion
    }
}
