/*
 * Extra constructors, members and helpers of BGTableView that build a table from a provider, fixed
 * columns, column parts or column aspects. Rows come from Provider; the parameterless and
 * asset-list constructors point it at GetFilteredData, which by default returns dataList, the list
 * Initialize stores. Column widths are functions read when drawn, so a width can change without
 * re-adding the column. Growing columns added through AddColumn are kept at least highOffset wide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    //the forms in which the tables of other versions build a table view
    public partial class BGTableView<T>
    {
        //rows of the tables that keep them in a list
        protected List<T> dataList;

        //minimal width of a growing column
        protected float highOffset;

        /// <summary>
        /// Rows come from GetFilteredData, so subclasses can filter or replace dataList by
        /// overriding it or GetValues.
        /// </summary>
        public BGTableView() : this(null, null)
        {
            Provider = GetFilteredData;
        }

        public BGTableView(string name) : this(name, null)
        {
        }

        //asset list: a column with the asset's text and a column with its preview
        protected BGTableView(Type assetType, float scrollTo) : this(assetType.Name, null)
        {
            // Same provider as the parameterless constructor; then it scrolls to scrollTo and adds
            // a text column 400 wide and a preview column as wide as RowHeight.
            Provider = GetFilteredData;
            dataScrollView.Position = new Vector2(0, scrollTo);
            Add(new Column(assetType.Name) {GetWidth = () => 400, Gui = cellObjectText});
            Add(new Column("Preview") {GetWidth = () => RowHeight, Gui = cellPreview});
        }

        public BGTableView(Func<List<T>> provider, Action<T> onEdit, Action onAdd, GUIStyle cellStyle, GUIStyle removeStyle) : this(null, provider)
        {
            OnAdd = onAdd;
        }

        //two text columns and a button
        public BGTableView(Func<List<T>> provider, Func<T, string> nameGetter, Func<float> nameWidth, Func<float> valueWidth, Func<GUIStyle> buttonStyle,
            Func<T, string> buttonText, Func<float> buttonWidth, Func<T, string> valueGetter, Action<T> buttonAction) : this(null, provider)
        {
            // Name and value columns read their widths from the given functions on each draw; the
            // button column is marked as a service column.
            Add(new ColumnString("", nameGetter) {GetWidth = nameWidth});
            Add(new ColumnString("", valueGetter) {GetWidth = valueWidth});
            Add(new ColumnWithButton("", buttonStyle, buttonText, buttonAction) {GetWidth = buttonWidth, IsServiceColumn = true});
        }

        /// <summary>
        /// Each read makes a new ColumnList wrapper; adding through it adds to this table.
        /// </summary>
        public ColumnList Columns => new ColumnList(this);

        public string AddNewText
        {
            // The text becomes the tooltip of the add content; its label stays empty.
            set => onAddContent = new GUIContent("", value);
        }

        public float CellHeight
        {
            set
            {
                // Sets the height on each context in columnsContext at the time of the call,
                // keeping each width.
                foreach (var context in columnsContext) context.Set(context.Width, value);
            }
        }

        /// <summary>
        /// Row count from Provider; 0 when Provider returns null.
        /// </summary>
        public virtual int Fill() => Provider()?.Count ?? 0;

        /// <summary>
        /// By default no filtering: returns GetValues unchanged.
        /// </summary>
        protected virtual List<T> GetFilteredData() => GetValues();

        protected virtual List<T> GetValues() => dataList;

        protected virtual void cellObjectText(T row, BGFieldViewContext context)
        {
        }

        protected virtual void cellPreview(T row, BGFieldViewContext context)
        {
        }

        //a growing column is at least highOffset wide
        protected void AddColumn(Column column)
        {
            // Wraps the width of a growing column: the larger of its original width (0 when unset)
            // and highOffset, read when drawn; e.g. original 50 with highOffset 120 gives 120.
            if (column.Grow)
            {
                var width = column.GetWidth;
                column.GetWidth = () => Math.Max(width?.Invoke() ?? 0, highOffset);
            }

            Add(column);
        }

        //a column from its parts; a provider given with it becomes the table's rows
        protected void AddColumn(Func<List<T>> provider = null, Action<T, BGFieldViewContext> cellGUI = null, string header = null,
            Func<float> size = null, Action<float> sizeSetter = null)
        {
            // A non-null provider replaces the table's Provider, so the last call given one wins.
            if (provider != null) Provider = provider;
            Add(new Column(header ?? "") {Gui = cellGUI, GetWidth = size, SetWidth = sizeSetter});
        }

        //columns from their aspects; the rows list is the table's data
        protected void Initialize(List<BGColumnAspect<T>> aspects, List<T> rows)
        {
            // Keeps a reference to the rows list, so later changes to it are seen through
            // GetValues.
            dataList = rows;
            foreach (var aspect in aspects) Add(aspect);
        }

        protected float rowHeight
        {
            // Setter only, forwarding to CellHeight.
            set => CellHeight = value;
        }

        public partial class Column
        {
            public bool Grow;

            /// <summary>
            /// Another name for GetWidth.
            /// </summary>
            public Func<float> OnGetWidth
            {
                get => GetWidth;
                set => GetWidth = value;
            }

            public Column(string name, string tooltip, Action<T, BGFieldViewContext> gui) : this(name)
            {
                // The tooltip is fixed and returned by a function.
                Tooltip = () => tooltip;
                Gui = gui;
            }

            public Column(string name, string tooltip, Action<T, BGFieldViewContext> gui, Predicate<T> enabled) : this(name, tooltip, gui)
            {
                // The cell is disabled exactly when enabled returns false for the row.
                IsDisabled = row => !enabled(row);
            }
        }

        public class ColumnList
        {
            private readonly BGTableView<T> table;

            public ColumnList(BGTableView<T> table)
            {
                this.table = table;
            }

            public void Add(Column column) => table.Add(column);
        }
    }
}
