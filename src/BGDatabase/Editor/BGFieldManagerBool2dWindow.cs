/*
 * Editor window for editing one entity's bool[,] value as a grid of clickable cells. Open stores
 * the field and entity on a single static window, shows it as a regular window or a drop-down
 * depending on a saved preference, and builds a Bool2DTable copy of the array. OnGUI draws a
 * header, row and column resize controls, cell size sliders, and a row-number strip that scrolls
 * with the table. A click toggles a cell and a drag paints that value onto other cells, writing
 * through to the field. Resizing or changing the cell size rebuilds the table from the field.
 * SwapAxis decides throughout whether the array's first dimension means rows or columns.
 */
using System;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Window with bool[,] editor
    /// </summary>
    internal partial class BGFieldManagerBool2dWindow : EditorWindow
    {
        private static Texture2D onTexture;
        /// <summary>
        /// The resize buttons are sized 4 pixels smaller than a row in each direction.
        /// </summary>
        static readonly GUILayoutOption[] ButtonsOptions = {GUILayout.Width(BGEditorUtility.MinRowHeight - 4), GUILayout.Height(BGEditorUtility.MinRowHeight-4)};

        /// <summary>
        /// A 1x1 translucent green texture, created on first use and cached in onTexture, drawn
        /// over each true cell.
        /// </summary>
        private static Texture2D OnTexture => BGEditorUtility.Texture1X1(ref onTexture, () => new Color(0,1,0,0.2f));


        /// <summary>
        /// Static, and set from the saved preference on each Open; it chooses the mode label and
        /// the mode to switch to.
        /// </summary>
        private static bool regular;
        private BGFieldBool2d field;
        private BGEntity entity;
        /// <summary>
        /// A copy of the value taken when InitTable last ran. It must be rebuilt whenever the array
        /// changes outside the cell editor.
        /// </summary>
        private Bool2DTable table;

        private int cellWidth;
        private int cellHeight;

        /// <summary>
        /// The SwapAxis flag captured at Open. OnGUI compares it with the field's current flag to
        /// detect a change made elsewhere.
        /// </summary>
        private bool swapAxis;

        /// <summary>
        /// Refresh opened window
        /// </summary>
        public static void Refresh()
        {
            // Does nothing when no window is open.
            window?.InitTable();
            window?.Repaint();
        }

        /// <summary>
        /// Only one window instance is tracked; OnDestroy clears it.
        /// </summary>
        private static BGFieldManagerBool2dWindow window;
        /// <summary>
        /// Open popup
        /// </summary>
        public static void Open(BGFieldBool2d field, BGEntity entity)
        {
            regular = BGEditorPrefs.Array2DInRegularWindow;

            // GetWindow's first argument is the utility flag, so the drop-down mode opens as a
            // utility window.
            window = GetWindow<BGFieldManagerBool2dWindow>(!regular, BGL.eng.Z399940457660873507());
            if (regular)
                window.Show();
            else
            {
                //Location is incorrect when using showAsDropDown with system only theme
                var guiToScreenPoint = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
                window.ShowAsDropDown(new Rect(guiToScreenPoint.x, guiToScreenPoint.y, 2, 2), new Vector2 (600, 500));                
            }
            // Requests enter and leave events so the table receives MouseLeaveWindow and can end a
            // drag.
            window.wantsMouseEnterLeaveWindow = true;
            window.field = field;
            window.swapAxis = field.SwapAxis;
            window.entity = entity;

            window.cellWidth = BGEditorPrefs.Array2DCellWidth;
            window.cellHeight = BGEditorPrefs.Array2DCellHeight;

            // Built last because the table reads the field, entity and cell sizes set just above.
            window.InitTable();
        }

        private void OnDestroy()
        {
            // Clears the static reference so Refresh never reaches a destroyed window.
            window = null;
        }

        private void OnGUI()
        {
            try
            {
                BGEditorUtility.UniformStyle(() =>
                {
                    // If the field or entity is gone, or the axis flag changed since Open, only an
                    // error is drawn until the window is opened again.
                    if (field == null || entity == null || field.IsDeleted || entity.IsDeleted ||
                        field.SwapAxis != swapAxis)
                    {
                        //field or entity was updated from another source
                        BGEditorUtility.HelpBox(BGL.eng.Z2730357495374083141(), MessageType.Error);
                        return;
                    }


                    var value = field[entity.Index];
                    // Logical sizes: with SwapAxis, rows are the array's second dimension. For
                    // example, a swapped bool[5,2] shows 2 rows and 5 columns. A null value gives
                    // 0 for both.
                    var rows = value?.GetLength(field.SwapAxis ? 1 : 0) ?? 0;
                    var columns = value?.GetLength(field.SwapAxis ? 0 : 1) ?? 0;

                    //header
                    BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
                    {
                        BGEditorUtility.Label(BGL.eng.Z17856429210606748124());

                        BGEditorUtility.Label(BGEditorUtility.GetEntityName(entity));

                        GUILayout.FlexibleSpace();

                        // Saves the other mode, closes this window and reopens it for the same
                        // field and entity.
                        if (BGEditorUtility.Button(
                            new GUIContent(BGL.eng.Z1173825763253586648() + (regular ? BGL.eng.Z4462135968244578486() : BGL.eng.Z11780126094845369596()), BGL.eng.Z16518262461598671351())))
                            CloseAndSwitchTo(!regular, () => Open(field, entity));
                    });


                    //controls
                    BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
                    {
                        var swapped = field.SwapAxis;

                        // The controls appear in the same order as the array's dimensions.
                        if (swapped)
                        {
                            ShowColumns(rows, columns);
                            ShowRows(rows, columns);
                        }
                        else
                        {
                            ShowRows(rows, columns);
                            ShowColumns(rows, columns);
                        }

                        BGEditorUtility.Label(" w");
                        var w = EditorGUILayout.IntSlider(cellWidth, BGEditorUtility.MinRowHeight, 200);
                        // A new width is saved to preferences and the table is rebuilt. ExitGUI
                        // then ends this pass because the layout changed mid-frame; the same
                        // applies to the height slider below.
                        if (w != cellWidth)
                        {
                            BGEditorPrefs.Array2DCellWidth = w;
                            cellWidth = w;
                            InitTable();
                            GUIUtility.ExitGUI();
                        }
                        
                        BGEditorUtility.Label(" h");
                        var h = EditorGUILayout.IntSlider(cellHeight, BGEditorUtility.MinRowHeight, 200);
                        if (h != cellHeight)
                        {
                            BGEditorPrefs.Array2DCellHeight = h;
                            cellHeight = h;
                            InitTable();
                            GUIUtility.ExitGUI();
                        }

                        GUILayout.FlexibleSpace();
                    });

                    //matrix itself
                    if (rows == 0 || columns == 0)
                    {
                        // An array with no rows or no columns stops here with an error, so the
                        // table is never drawn empty.
                        BGEditorUtility.HelpBox(BGL.eng.Z12064940471225715124(), MessageType.Error);
                        return;
                    }

                    BGEditorUtility.Horizontal(() =>
                    {
                        // The row-number strip is as tall as the window minus three row heights.
                        var height = window.position.height - BGEditorUtility.MinRowHeight * 3;
                        BGEditorUtility.Vertical(() =>
                        {
                            GUILayout.Space(BGEditorUtility.MinRowHeight);

                            GUILayoutOption[] options =
                            {
                                GUILayout.Height(cellHeight),
                                GUILayout.Width(BGEditorUtility.MinRowHeight)
                            };

                            // The scroll position comes from table.ScrollPosition.y, the
                            // scrollbars are hidden, and the result is discarded. The numbers
                            // therefore follow the table's scrolling and cannot be scrolled on
                            // their own.
                            GUILayout.BeginScrollView(new Vector2(0, table.ScrollPosition.y), GUIStyle.none, GUIStyle.none,
                                GUILayout.Width(BGEditorUtility.MinRowHeight));
                            for (var i = 0; i < rows; i++)
                                GUILayout.Label(i.ToString(), BGStyle.CellHeaderLTB, options);
                            GUILayout.EndScrollView();
                        }, GUILayout.Width(BGEditorUtility.MinRowHeight), GUILayout.Height(height));

                        // The table draws the cells.
                        BGEditorUtility.Vertical(table.Gui);
                    }, GUILayout.Width(window.position.width));
                });
            }
            catch (ExitGUIException)
            {
                Repaint();
                throw;
            }
        }

        /// <summary>
        /// A minus button, a delayed number field and a plus button; each calls Resize with the row
        /// count unchanged. Negative results are clamped inside Resize.
        /// </summary>
        private void ShowColumns(int rows, int columns)
        {
            BGEditorUtility.Label(BGL.eng.Z15537010303568997704());

            if (GUILayout.Button(BGL.eng.Z7501351138848055023(), BGStyle.Editor_miniButton, ButtonsOptions))
                Resize(rows, columns - 1);

            
            BGEditorUtility.IntFieldDelayed(columns, BGStyle.Editor_textField,
                newColumns => { Resize(rows, newColumns); }, GUILayout.Width(40));
            
            if (GUILayout.Button(BGL.eng.Z13038525567088572766(), BGStyle.Editor_miniButton, ButtonsOptions))
                Resize(rows, columns + 1);
        }

        /// <summary>
        /// The row counterpart of ShowColumns, keeping the column count unchanged.
        /// </summary>
        private void ShowRows(int rows, int columns)
        {
            BGEditorUtility.Label(BGL.eng.Z4258679142254594382());
            if (GUILayout.Button(BGL.eng.Z7501351138848055023(), BGStyle.Editor_miniButton, ButtonsOptions))
                Resize(rows - 1, columns);

            BGEditorUtility.IntFieldDelayed(rows, BGStyle.Editor_textField,
                newRows => { Resize(newRows, columns); }, GUILayout.Width(40));

            if (GUILayout.Button(BGL.eng.Z13038525567088572766(), BGStyle.Editor_miniButton, ButtonsOptions))
                Resize(rows + 1, columns);
        }

        private void InitTable()
        {
            table = new Bool2DTable(this, field, entity, cellWidth, cellHeight);
        }

        /// <summary>
        /// The preference is saved before Close so the action's Open reads the new mode. The
        /// parameter hides the static field of the same name.
        /// </summary>
        private void CloseAndSwitchTo(bool regular, Action action)
        {
            BGEditorPrefs.Array2DInRegularWindow = regular;
            Close();
            action();
        }

        /// <summary>
        /// Builds a new array of the requested logical size and copies the overlapping top-left
        /// region; new cells are false. For example, resizing 3x4 to 2x6 keeps rows 0-1 and columns
        /// 0-3.
        /// </summary>
        private void Resize(int newRows, int newColumns)
        {
            //values validation/fix
            newRows = Math.Max(0, newRows);
            // Negative sizes become 0, which leaves an empty array and the error message in OnGUI.
            newColumns = Math.Max(0, newColumns);

            var value = field[entity.Index];
            var rows = value?.GetLength(field.SwapAxis ? 1 : 0) ?? 0;
            var columns = value?.GetLength(field.SwapAxis ? 0 : 1) ?? 0;

            var newValue = field.SwapAxis ? new bool[newColumns, newRows] : new bool[newRows, newColumns];

            // The loops run over logical rows and columns; with SwapAxis, the array index is
            // [column, row].
            for (var i = 0; i < rows && i < newRows; i++)
            for (var j = 0; j < columns && j < newColumns; j++)
                if (field.SwapAxis) newValue[j, i] = value[j, i];
                else newValue[i, j] = value[i, j];

            // Stores the new array and rebuilds the table so its row copies match the new size.
            field[entity.Index] = newValue;
            InitTable();
        }

        /// <summary>
        /// A table view with one BoolRowModel per logical row and one BGBoolRowColumn per logical
        /// column. It also holds the drag state shared by all cells.
        /// </summary>
        class Bool2DTable : BGTableView<BoolRowModel>
        {
            private readonly System.Collections.Generic.List<BoolRowModel> rows;
            
            /// <summary>
            /// Each row is as tall as the chosen cell height.
            /// </summary>
            protected override float RowHeight => height;
            private readonly float height;

            /// <summary>
            /// Null when no drag is in progress; otherwise the value being painted onto cells under
            /// the mouse.
            /// </summary>
            internal bool? dragValue;

            public Bool2DTable(EditorWindow window, BGFieldBool2d field, BGEntity entity, int width, int height) : base(
                null, null)
            {
                this.height = height;

                var value = field[entity.Index];
                var rows = value?.GetLength(field.SwapAxis ? 1 : 0) ?? 0;
                var columns = value?.GetLength(field.SwapAxis ? 0 : 1) ?? 0;

                // Copies each logical row into its own bool array, so the table reads those copies
                // rather than the field.
                this.rows = new System.Collections.Generic.List<BoolRowModel>(rows);

                for (var i = 0; i < rows; i++)
                {
                    var row = new BoolRowModel(i)
                    {
                        columns = new bool[columns]
                    };
                    this.rows.Add(row);
                    for (var j = 0; j < columns; j++)
                        row.columns[j] = field.SwapAxis ? value[j, i] : value[i, j];
                }

                Provider = () => this.rows;
                // The table's height follows the window's current height.
                HeightProvider = () => (int) window.position.height;

                // Adds one column object per logical column, each with the chosen cell width.
                for (var i = 0; i < columns; i++) Add(new BGBoolRowColumn(this, i, width, field, entity));
            }

            public override void Gui()
            {
                // A mouse release or leaving the window ends the drag. ExitGUI ends the pass, so
                // base.Gui is not reached on those events.
                if (Event.current.type == EventType.MouseUp || Event.current.type == EventType.MouseLeaveWindow)
                {
                    dragValue = null;
                    GUIUtility.ExitGUI();
                }
                
                base.Gui();
            }
        }


        partial class BGBoolRowColumn : BGTableView<BoolRowModel>.Column
        {
            private readonly int column;
            private readonly BGFieldBool2d field;
            private readonly BGEntity entity;

            private readonly Bool2DTable table;

            /// <summary>
            /// Draws a label as the cell. Mouse handling happens only when the pointer is inside
            /// the cell's rectangle.
            /// </summary>
            public override void OnGui(BoolRowModel row, BGFieldViewContext context)
            {
                GUILayout.Label(BGL.eng.K(), context.Last ? BGStyle.Cell : BGStyle.CellLB, context.Options);

                var rect = GUILayoutUtility.GetLastRect();
                if (rect.Contains(Event.current.mousePosition))
                {
                    switch (Event.current.type)
                    {
                        // A press flips the cell, writes it to the field and starts a drag with
                        // the new value. It then repaints the repo window and ends the pass.
                        case EventType.MouseDown:
                        {
                            var newValue = !row.columns[column];
                            row.columns[column] = newValue;
                            SetNewValue(row, newValue);
                            
                            table.dragValue = newValue;
                            BGRepoWindow.RepaintInstance();
                            GUIUtility.ExitGUI();
                        }
                        break;
                    }
                    
                    // While dragging, any cell under the mouse that differs from the drag value is
                    // set to it. For example, pressing a false cell paints true onto the cells
                    // passed over, and cells already true are left alone.
                    if (table.dragValue != null && row.columns[column] != table.dragValue.Value)
                    {
                        row.columns[column] = table.dragValue.Value;
                        SetNewValue(row, table.dragValue.Value);
                        BGRepoWindow.RepaintInstance();
                        GUIUtility.ExitGUI();
                    }
                }
                
                

                // On repaint only, true cells get the green overlay.
                if (BGEditorUtility.EventIsRepaint && row.columns[column])
                    GUI.DrawTextureWithTexCoords(rect, OnTexture, new Rect(0, 0, 1, 1));
            }

            /// <summary>
            /// Writes one cell into the field's array in place, mapping logical row and column
            /// through SwapAxis, then assigns the array back through the indexer.
            /// </summary>
            private void SetNewValue(BoolRowModel row, bool newValue)
            {
                var value = field[entity.Index];
                if (field.SwapAxis) value[column, row.Row] = newValue;
                else value[row.Row, column] = newValue;
                field[entity.Index] = value;
            }
        }

        /// <summary>
        /// One logical row: its index and a copy of its cell values.
        /// </summary>
        class BoolRowModel
        {
            public int Row;
            public bool[] columns;

            public BoolRowModel(int row)
            {
                Row = row;
            }
        }
        
    }
}
