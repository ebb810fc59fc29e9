/*
 * Draws an editor table whose rows of type T come from the Provider delegate, with one horizontal
 * layout cell per Column. Gui can wrap everything in a scroll view. It then draws the name line,
 * an optional extra header, and the header row, which holds the add button and the column labels.
 * After that come the data rows, and finally each visible column's OnComplete. The columns list
 * and columnsContext list are parallel by index, so Add and Delete always change both. When
 * HeightProvider is set, only the rows inside the viewport are laid out, and the header rectangles
 * collected in each pass drive the width and row-height resizers.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public partial class BGTableView<T> : BGView
    {
        public const int MinWidth = 40;

        /// <summary>
        /// Entry j of columnsContext holds the width, height and position data passed to every cell
        /// of columns[j]. DrawHeader and DrawRow index both lists with the same j, so they must
        /// stay the same length and order.
        /// </summary>
        [NotNull] [ItemNotNull] private readonly List<Column> columns = new List<Column>();
        [NotNull] private readonly List<BGFieldViewContext> columnsContext = new List<BGFieldViewContext>();
        private readonly BGTableViewResizer<T> resizer = new BGTableViewResizer<T>();
        private readonly BGTableViewHeightResizer heightResizer = new BGTableViewHeightResizer();

        /// <summary>
        /// When non-null, an add button is drawn in front of the first visible column header, and
        /// its width is taken out of that header label.
        /// </summary>
        [CanBeNull] public Action OnAdd;
        protected GUIStyle onAddStyle;
        protected GUIContent onAddContent = new GUIContent("", BGRes.S.AddNew());

        [CanBeNull] public string name;
        /// <summary>
        /// Index of the row being drawn, set by DrawRow before EntityStarted; stays -1 until the
        /// first row is drawn.
        /// </summary>
        protected int CurrentRow = -1;
        [NotNull] public Func<List<T>> Provider;

        public bool UseScrollView;
        private readonly BGScrollView committedScrollView = new BGScrollView();

        /// <summary>
        /// The height resizer runs only when this is non-null, and AdjustRowHeight reports the
        /// dragged height through it.
        /// </summary>
        [NotNull] protected Action<float> SetRowHeight;
        /// <summary>
        /// Returns the viewport height in pixels. When set, the header moves into a horizontally
        /// synced strip and the data rows are virtualized inside dataScrollView.
        /// </summary>
        [CanBeNull] public Func<int> HeightProvider;
        [NotNull] protected readonly BGScrollView dataScrollView = new BGScrollView();
        /// <summary>
        /// Copied from dataScrollView.Position only on Layout events, so Layout and the following
        /// Repaint compute the same visible row window and the same number of controls.
        /// </summary>
        private Vector2 scrollPosition;

        [CanBeNull] public Action OnNoData;

        protected virtual float RowHeight => BGEditorUtility.MinRowHeight;

        private bool RowHeightAdjustable => SetRowHeight != null;

        [CanBeNull]
        public BGTableViewHeightResizer HeightResizer => heightResizer;

        internal Vector2 ScrollPosition => scrollPosition;

        public BGTableView([NotNull] string name, [NotNull] Func<List<T>> provider)
        {
            this.name = name;
            Provider = provider;
        }

#region columns

        protected void Clear()
        {
            columns.Clear();
            columnsContext.Clear();
        }

        /// <param name="index">in case of <0 index will be appended</param>
        public void Add([NotNull] Column column, int index = -1)
        {
            // A negative index appends; otherwise the column and its context are inserted at the
            // same position, keeping the two lists aligned.
            if (index < 0)
            {
                columns.Add(column);
            }
            else
            {
                columns.Insert(index, column);
            }

            // The context starts from the column's current Width, which is 100 when GetWidth is
            // null, and the current RowHeight.
            var fieldViewContext = new BGFieldViewContext(column.Width, RowHeight, 0, 1);
            //listen to events
            if (column.SetWidth != null)
            {
                var setValue = column.SetWidth;
                // Wraps SetWidth so any width change, including assignments to Width, updates this
                // context before the original setter runs. Columns without SetWidth get their
                // context synced later in DrawHeader.
                column.SetWidth = (f) =>
                {
                    fieldViewContext.Set(f, RowHeight);
                    setValue(f);
                };
            }

            if (index < 0)
            {
                columnsContext.Add(fieldViewContext);
            }
            else
            {
                columnsContext.Insert(index, fieldViewContext);
            }
        }

        public void Delete(int column)
        {
            // Both lists lose the same index; an out-of-range index throws from List.RemoveAt.
            columns.RemoveAt(column);
            columnsContext.RemoveAt(column);
        }

        public void Delete([NotNull] Column column)
        {
            // IndexOf returns -1 for a column not in the table, and RemoveAt(-1) then throws
            // ArgumentOutOfRangeException.
            Delete(columns.IndexOf(column));
        }

        [NotNull]
        public Column GetColumn(int index)
        {
            return columns[index];
        }

        [CanBeNull]
        public Column FindColumn([CanBeNull] Predicate<Column> filter)
        {
            // Returns the first column that matches. A null filter matches the first column, and
            // with no columns the result is null.
            for (var i = 0; i < ColumnCount; i++)
            {
                var column = GetColumn(i);
                if (filter == null || filter(column))
                {
                    return column;
                }
            }
            return null;
        }

        public int ColumnCount => columns.Count;

#endregion

#region gui

        public override void Gui()
        {
            // Both resizers get to cancel a drag before anything is drawn in this pass.
            resizer.CheckCancellation();
            heightResizer.CheckCancellation();
            if (UseScrollView)
            {
                committedScrollView.Gui(ViewContent);
            }
            else
            {
                ViewContent();
            }
        }

        private void ViewContent()
        {
            if (name != null)
            {
                BGEditorUtility.Horizontal(() =>
                {
                    DrawTableName();
                    OnHeaderDraw();
                    GUILayout.FlexibleSpace();
                });
            }

            //additional header may be provided by derived class
            AdditionalHeader();

            if (HeightProvider != null)
            {
                // A scroll view with no scrollbars, 22 pixels high, scrolled to the data's
                // horizontal offset. If the data is scrolled 50 pixels right, the header labels
                // shift 50 pixels left to stay over their cells.
                GUILayout.BeginScrollView(new Vector2(scrollPosition.x, 0), GUIStyle.none,
                    GUIStyle.none, GUILayout.Height(22));
                HeaderRow();
                GUILayout.EndScrollView();
            }
            else
            {
                HeaderRow();
            }

            //draw the data
            var data = Provider();
            // A null or empty list skips BeforeShowData, ShowTheData and AfterShowData and calls
            // OnNoData instead.
            if (data != null && data.Count > 0)
            {
                BeforeShowData();

                if (HeightProvider != null)
                {
                    dataScrollView.Gui(() => { ShowTheData(data); });
                }
                else
                {
                    ShowTheData(data);
                }

                AfterShowData();
            }
            else
            {
                OnNoData?.Invoke();
            }

            //post actions for all columns
            for (var i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                // OnComplete runs for every non-hidden column whether or not any rows were drawn.
                if (column.OnComplete != null && (column.IsHidden == null || !column.IsHidden()))
                {
                    column.OnComplete();
                }
            }
        }

        private void HeaderRow()
        {
            BGEditorUtility.Horizontal(DrawHeader);
        }

        protected virtual void DrawTableName()
        {
            GUILayout.Label(name, BGStyle.TableName);
        }

        protected virtual void OnHeaderDraw()
        {
        }

        protected void AdjustRowHeight(float height)
        {
            // Only the height changes; each context keeps its width. SetRowHeight is then called
            // to store the new height.
            foreach (var fieldContext in columnsContext)
            {
                fieldContext.Set(fieldContext.Width, height);
            }

            SetRowHeight(height);
        }

        protected virtual void ShowTheData([NotNull] List<T> data)
        {
            // Without a viewport height, every row is laid out.
            if (HeightProvider == null)
            {
                //show all
                for (var i = 0; i < data.Count; i++)
                {
                    var entity = data[i];
                    DrawRow(i, entity);
                }
                return;
            }

            var rowHeight = RowHeight;
            if (BGEditorUtility.EventIsLayout)
            {
                scrollPosition = dataScrollView.Position;
            }
            // Example: RowHeight 20 and a scroll y of 95 give start 4. A HeightProvider of 100
            // gives visible 5 and end 9, so 80 pixels of space go above rows 4 to 8. Any scroll y
            // under one row height starts at row 0.
            var start = scrollPosition.y < rowHeight ? 0 : (int) Mathf.Floor(scrollPosition.y / rowHeight);
            var visible = (int) Mathf.Ceil(HeightProvider() / (float) rowHeight);
            var end = start + visible;

            //EMPTY - space above
            if (start > 0)
            {
                // The blank space above and below keeps the total content height at data.Count ×
                // rowHeight, so the scrollbar range matches a fully drawn list.
                GUILayout.Space(start * rowHeight);
            }

            //GUI content BODY
            for (var i = start; i < end && i < data.Count; i++)
            {
                var entity = data[i];
                DrawRow(i, entity);
            }

            //EMPTY - space below
            if (end < data.Count)
            {
                GUILayout.Space((data.Count - end) * rowHeight);
            }
        }

        private void DrawRow(int i, T entity)
        {
            // Set before EntityStarted so overrides and cell code can read which row is active.
            CurrentRow = i;
            EntityStarted(entity);

            BGEditorUtility.Horizontal(() =>
            {
                for (var j = 0; j < columns.Count; j++)
                {
                    var column = columns[j];
                    // Hidden columns are skipped, but j still advances so columnsContext[j] keeps
                    // pairing with columns[j].
                    if (column.IsHidden != null && column.IsHidden())
                    {
                        continue;
                    }

                    var columnContext = columnsContext[j];

                    // GUI is disabled for this cell only when IsDisabled returns true for this
                    // row.
                    using (BGUsingEditor.DisableGUI(column.IsDisabled != null && column.IsDisabled(entity)))
                    {
                        // UseGuiMethod chooses between the listener list run by OnGui and the
                        // single Gui delegate.
                        if (column.UseGuiMethod)
                        {
                            column.OnGui(entity, columnContext);
                        }
                        else
                        {
                            column.Gui(entity, columnContext);
                        }
                    }

                    //post data draw action if any
                    PostProcess(column, entity);
                }

                // Pushes the row's cells to the left edge.
                GUILayout.FlexibleSpace();
            });

            EntityFinished(entity);
        }

        protected virtual void PostProcess(Column column, T entity)
        {
        }

        protected virtual void BeforeShowData()
        {
        }

        protected virtual void AfterShowData()
        {
        }

        protected virtual void AfterAdd()
        {
        }

        protected virtual void OnHeaderClick(int index)
        {
        }

        protected virtual void OnHeaderDraw(int index, Rect rect)
        {
        }

        protected virtual GUIStyle GetTableHeaderStyle(int index)
        {
            // The style depends only on list position, so the last column in the list gets
            // CellHeader even when it is hidden.
            return index == columns.Count - 1 ? BGStyle.CellHeader : BGStyle.CellHeaderLTB;
        }

        /// <summary>
        /// Static, so it is shared by all tables with the same T. DrawHeader clears it at start and
        /// end and adds exactly one entry per column, with an empty Rect for hidden or zero-width
        /// ones, so Rects[i] lines up with columns[i].
        /// </summary>
        private static readonly List<Rect> Rects = new List<Rect>();

        private void DrawHeader()
        {
            Rects.Clear();

            var clickIndex = -1;
            var addNotRendered = true;
            for (var i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                if (column.IsHidden != null && column.IsHidden())
                {
                    Rects.Add(new Rect());
                    continue;
                }

                var width = column.Width;
                var columnContext = columnsContext[i];
                // Cell editors read ColumnIndex and ColumnsCount to pick the last-column style.
                columnContext.ColumnIndex = i;
                columnContext.ColumnsCount = columns.Count;
                // Catches width changes that did not go through the SetWidth wrapper, such as a
                // new GetWidth result. Differences of 0.1 or less are ignored.
                if (Math.Abs(columnContext.Width - width) > 0.1)
                {
                    columnContext.Set(width, columnContext.Height);
                }

                //additional button for "add" action
                if (addNotRendered && OnAdd != null)
                {
                    // The button is drawn only once, in front of the first visible column.
                    addNotRendered = false;
                    if (GUILayout.Button(onAddContent, onAddStyle ?? BGStyle.ButtonAdd))
                    {
                        BGEditorUtility.CatchException(() =>
                        {
                            OnAdd();
                            AfterAdd();
                        });
                    }

                    // Button and label together fill the column width. With Width 100 and a
                    // MinRowHeight of 20, the label gets 80.
                    width -= BGEditorUtility.MinRowHeight;
                }

                //cut name if needed
                if (width > 0)
                {
                    // The name is cut to the full column width, not the width reduced for the add
                    // button.
                    GUILayout.Label(new GUIContent(CutName(column.Name, column.Width), column.Tooltip?.Invoke()),
                        GetTableHeaderStyle(i), BGEditorUtility.GetOptions(width, BGEditorUtility.MinRowHeight));

                    var lastRect = GUILayoutUtility.GetLastRect();
                    OnHeaderDraw(i, lastRect);
                    column.OnHeaderDraw?.Invoke(lastRect);

                    // Only a mouse-down inside this label counts as a click; the click is acted on
                    // after the resizers have run.
                    if (Event.current.type == EventType.MouseDown && lastRect.Contains(Event.current.mousePosition))
                    {
                        clickIndex = i;
                    }

                    Rects.Add(GUILayoutUtility.GetLastRect());
                }
                else
                {
                    Rects.Add(new Rect());
                }
            }

            //resize resizer: starts here
            var redrawNeeded = false;
            if (RowHeightAdjustable)
            {
                // Resets the resizer's stored height to the clamped current RowHeight every pass.
                heightResizer.Start(RowHeight);
            }
            //resize resizer: processing here
            for (var i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                if (column.IsHidden != null && column.IsHidden())
                {
                    continue;
                }

                if (RowHeightAdjustable)
                {
                    // The call comes before the || so Process runs for every visible column even
                    // after one has reported an active drag.
                    redrawNeeded = heightResizer.Process(AdjustRowHeight, Rects[i]) || redrawNeeded;
                }

                //resize width resizer: processing here
                if (!column.IsServiceColumn && column.SetWidth != null)
                {
                    redrawNeeded = resizer.Process(columns[i], Rects[i]) || redrawNeeded;
                }
            }

            //column info provider
            if (clickIndex >= 0 && !redrawNeeded)
            {
                OnHeaderClick(clickIndex);
            }

            Rects.Clear();
        }

        protected virtual void AdditionalHeader()
        {
        }

        protected virtual void EntityStarted(T entity)
        {
        }

        protected virtual void EntityFinished(T entity)
        {
        }

#endregion

        protected static float CalcWidth(string text)
        {
            return GUI.skin.label.CalcSize(new GUIContent(text)).x;
        }

        internal static string CutName(string fullName, float width)
        {
            // Shortens by one trailing character per step until the text fits. For example, a name
            // 120 pixels wide in a 100-pixel column loses characters until its measured width is
            // 100 or less. It returns an empty string if not even one character fits, costing one
            // CalcWidth call per removed character.
            if (CalcWidth(fullName) <= width)
            {
                return fullName;
            }

            var subName = fullName;
            while (CalcWidth(subName) > width)
            {
                subName = subName.Substring(0, subName.Length - 1);
                if (subName.Length == 0)
                {
                    break;
                }
            }
            return subName;
        }


#region classes

        //a table column
        public partial class Column
        {
            public string Name;
            public Action<T, BGFieldViewContext> Gui;
            public Action<float> SetWidth;

            public Action<Rect> OnHeaderDraw;

            public bool IsServiceColumn;

            //provide action to disable cell or leave it null
            public Predicate<T> IsDisabled;

            public Func<bool> IsHidden;

            public Func<float> GetWidth;

            public Func<string> Tooltip;

            public Action OnComplete;

            public bool UseGuiMethod;

            private List<Action<T, BGFieldViewContext>> guiListeners;

            /// <summary>
            /// Reads 100 when GetWidth is null; setting it does nothing when SetWidth is null.
            /// </summary>
            public float Width
            {
                get => GetWidth?.Invoke() ?? 100;
                set => SetWidth?.Invoke(value);
            }

            public Column(string name)
            {
                Name = name;
            }

            public void AddGui(Action<T, BGFieldViewContext> gui)
            {
                // UseGuiMethod must already be true when AddGui is called; otherwise the action is
                // chained into Gui, which DrawRow ignores while UseGuiMethod is set.
                if (UseGuiMethod)
                {
                    guiListeners = guiListeners ?? new List<Action<T, BGFieldViewContext>>();
                    guiListeners.Add(gui);
                    return;
                }

                if (Gui == null)
                {
                    Gui = gui;
                }
                else
                {
                    var prevGui = Gui;
                    // Each added action runs after those added before it, with the same row and
                    // context.
                    Gui = (row, context) =>
                    {
                        prevGui(row, context);
                        gui(row, context);
                    };
                }
            }

            //some may want to use this
            public virtual void OnGui(T row, BGFieldViewContext context)
            {
                // Runs listeners in the order they were added and does nothing when none were
                // added.
                if (guiListeners != null)
                {
                    foreach (var listener in guiListeners)
                    {
                        listener(row, context);
                    }
                }
            }
        }

        //common abstraction for column draw cell with type
        /// <typeparam name="TField">field type</typeparam>
        public class ColumnWithType<TField> : Column
        {
            private readonly Func<T, TField> getter;

            //null if column is not editable
            public Action<T, TField> Setter;
            public Func<TField, BGFieldViewContext, TField> Edit;

            /// <summary>
            /// Edit must be assigned before the first cell is drawn, because the drawing lambda
            /// calls it directly.
            /// </summary>
            public ColumnWithType(string name, Func<T, TField> getter, Action<T, TField> setter = null) : base(name)
            {
                this.getter = getter;
                Setter = setter;
                // Setter is read when the cell is drawn, so assigning it after construction makes
                // the column editable. Setter is called only when Equals reports a changed value.
                Gui += (row, columnContext) =>
                {
                    //disable gui is column is not editable
                    using (BGUsingEditor.DisableGUI(Setter == null))
                    {
                        var value = getter(row);
                        var newValue = Edit(value, columnContext);
                        if (Setter != null && !Equals(value, newValue))
                        {
                            Setter(row, newValue);
                        }
                    }
                };
            }
        }

        //string column
        protected class ColumnString : ColumnWithType<string>
        {
            [UsedImplicitly] public bool IsDelayed;

            public ColumnString(string name, Func<T, string> getter, Action<T, string> setter = null) : base(name,
                getter, setter)
            {
                Edit = (value, context) =>
                {
                    var style = context.ColumnIndex == context.ColumnsCount - 1 ? BGStyle.Cell : BGStyle.CellLB;
                    // DelayedTextField returns the edited text only once editing is committed, so
                    // Setter is not called on every keystroke.
                    return !IsDelayed
                        ? EditorGUILayout.TextField(value, style, context.Options)
                        : EditorGUILayout.DelayedTextField(value, style, context.Options);
                };
            }
        }

        //id column
        public class ColumnId : ColumnWithType<BGId>
        {
            public ColumnId(string name, Func<T, BGId> getter) : base(name,
                getter)
            {
                Edit = (val, context) =>
                {
                    var enabled = GUI.enabled;

                    // Enables GUI so the copy button works even though the column has no Setter
                    // and its cell is drawn disabled. The previous state is restored afterwards.
                    GUI.enabled = true;
                    if (GUILayout.Button(new GUIContent(val.ToString(), BGRes.S.View()), BGStyle.CellButtonLB,
                            context.Options))
                    {
                        BGEditorUtility.CopyToClipboard(val.ToString());
                    }

                    GUI.enabled = enabled;
                    // Returning the same id means the base drawing code never sees a change.
                    return val;
                };
            }
        }

        //bool column
        protected class ColumnBool : ColumnWithType<bool>
        {
            public ColumnBool(string name, Func<T, bool> getter, Action<T, bool> setter = null) : base(name,
                getter, setter)
            {
                Edit = (val, context) =>
                {
                    var style = context.ColumnIndex == context.ColumnsCount - 1
                        ? BGStyle.CellToggle
                        : BGStyle.CellToggleLB;
                    // The toggle rectangle is sized from the column's Width directly rather than
                    // from context.Options.
                    return EditorGUI.Toggle(
                        GUILayoutUtility.GetRect(Width, BGEditorUtility.MinRowHeight, style, GUILayout.Width(Width)),
                        val, style);
                };
            }
        }

        //integer column
        public class ColumnInt : ColumnWithType<int>
        {
            public ColumnInt(string name, Func<T, int> getter, Action<T, int> setter = null) : base(name, getter,
                setter)
            {
                // Replaces the Gui built by the base constructor, so Edit is never used here. The
                // constructor's setter argument decides editability, not the Setter field.
                Gui = (row, context) =>
                {
                    var value = getter(row);
                    var style = context.ColumnIndex == context.ColumnsCount - 1 ? BGStyle.Cell : BGStyle.CellLB;
                    if (setter != null)
                    {
                        var entered = EditorGUILayout.IntField(value, style, context.Options);
                        if (value != entered)
                        {
                            setter(row, entered);
                        }
                    }
                    else
                    {
                        // A read-only column shows the number as a label instead of a disabled
                        // field.
                        GUILayout.Label((value.ToString() ?? ""), style, context.Options);
                    }
                };
            }
        }

        //column with button
        public class ColumnWithButton : Column
        {
            public Action BeforeGui;
            public Action AfterGui;

            public ColumnWithButton(string name, Func<GUIStyle> styleProvider, Func<T, string> getter,
                Action<T> action) : base(name)
            {
                Gui = (row, context) =>
                {
                    BeforeGui?.Invoke();
                    // A null label is shown as an empty button; BeforeGui and AfterGui run around
                    // it on every draw.
                    if (GUILayout.Button(getter(row) ?? "", styleProvider(), context.Options))
                    {
                        action(row);
                    }
                    AfterGui?.Invoke();
                };
            }
        }


        /// <summary>
        /// id column with popup menu
        /// </summary>
        public abstract partial class ColumnIdWithMenu : ColumnWithType<BGId>, IBGMemoryManagement
        {
            private readonly Dictionary<BGId, Rect> buttonRects;

            protected readonly BGMetaEntity Meta;

            private GUIContent plus;
            protected bool RemoveHotControlRequest;

            protected virtual string Tooltip => BGRes.S.AdditionalInfo();

            private readonly BGEditorUtility.EditorFloatingEffect effect;

            protected ColumnIdWithMenu(BGMetaEntity meta) : this(meta, null)
            {
            }

            public Func<bool> IsGuiEnabled;

            protected abstract void AddMenuItems(BGId val, Vector2 mousePos, GenericMenu menu);

            protected virtual bool ShowButton(Rect buttonRect, GUIContent buttonContent, BGMetaEntity metaEntity, BGId val, BGFieldViewContext fieldViewContext)
            {
                // Draws a plain button in the given rectangle; overrides can change how the button
                // is shown.
                return GUI.Button(buttonRect, buttonContent, BGStyle.CellButtonLB);
            }
        }
#endregion
    }
}
