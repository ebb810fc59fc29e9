/*
 * Edits the ordered list of enum values stored in one entity's enum-list field. Each row shows a
 * value name, up and down buttons and a selection checkbox, and a toolbar above the rows clears
 * the list, shows and clears the selection, and moves all selected rows together. Every reorder
 * swaps list items and the matching selection flags in step, then writes the list back to the
 * field for that entity.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGEnumTableIncluded<T> : BGTableView<Enum> where T : struct, IComparable, IConvertible, IFormattable
    {
        private readonly BGCheckbox selected;
        public Action OnClear;
        private readonly BGFieldEnumListA<T> field;
        private readonly BGEntity entity;
        public Func<int> getWidth;

        public BGEnumTableIncluded(BGFieldEnumListA<T> field, BGEntity entity) : base(null, null)
        {
            this.field = field;
            this.entity = entity;

            // Rows are read from the field for this entity each time Provider is called, and the
            // checkbox counts rows through it, treating a null list as zero.
            Provider = () => field[entity.Index];
            selected = new BGCheckbox(() => Provider?.Invoke()?.Count ?? 0);

            // Without a width callback the name column is 100 wide; otherwise it takes the
            // callback's width minus 3.3 row heights, leaving room for the three row-height-wide
            // columns added below.
            Add(new Column("$(Name)")
            {
                Gui = (enumType, context) => GUILayout.Label(enumType.ToString(), context.Options),
                GetWidth = () => getWidth == null ? 100f : getWidth()-BGEditorUtility.MinRowHeight * 3.3f
            });

            Add(new MoveUpButton(this));
            Add(new MoveDownButton(this));
            Add(new ColumnService(selected));
            Provider();
        }

        private void CommitChanges(List<Enum> list)
        {
            field[entity.Index] = list;
        }
        
        
         public override  void Gui()
        {
            selected.Check();
            BGEditorUtility.Horizontal(Buttons);

            selected.CanCountCheck = true;
            selected.Check();

            base.Gui();
            selected.CanCountCheck = false;
        }

        public void MoveSelectedUp()
        {
            var list = Provider?.Invoke();
            // Fewer than two items cannot be reordered, and a selected first row blocks the whole
            // move so the top block keeps its shape.
            if (list == null || list.Count < 2) return;

            if (selected.IsSelected(0)) return;

            // Walking upward from index 1 lets a contiguous selected block move as a unit: for
            // [A,B,C] with rows 1 and 2 selected, i=1 gives [B,A,C] with selection {0,2}, then i=2
            // gives [B,C,A] with selection {0,1}.
            for (var i = 1; i < list.Count; i++)
                if (selected.IsSelected(i))
                {
                    (list[i], list[i - 1]) = (list[i - 1], list[i]);
                    selected.Swap(i - 1, i);
                }

            CommitChanges(list);
        }

        public void MoveSelectedDown()
        {
            var list = Provider?.Invoke();
            if (list == null || list.Count < 2) return;

            if (selected.IsSelected(list.Count - 1)) return;

            // Mirror of MoveSelectedUp: walking down from the second-to-last row keeps selected
            // runs together, and a selected last row blocks the move.
            for (var i = list.Count - 2; i >= 0; i--)
                if (selected.IsSelected(i))
                {
                    (list[i], list[i + 1]) = (list[i + 1], list[i]);
                    selected.Swap(i + 1, i);
                }

            CommitChanges(list);
        }

        private void Buttons()
        {
            var list = Provider?.Invoke();

            using (BGUsingEditor.DisableGUI(list == null || list.Count == 0))
            {
                if (BGEditorUtility.Button(
                    new GUIContent("$(Clear)", "$(HintClearExcluded)")))
                {
                    selected.Clear();
                    OnClear?.Invoke();
                    // Clearing changes the rows under the current IMGUI pass, so the pass is
                    // aborted instead of drawing the old layout.
                    GUIUtility.ExitGUI();
                }
            }

            GUILayout.FlexibleSpace();
            var count = selected.Count;
            GUILayout.Label("$(Selected)" + count + "$();", BGStyle.Editor_label);
            using (BGUsingEditor.DisableGUI(count == 0))
            {
                if (GUILayout.Button(new GUIContent("", "$(ClearSelection)"),
                        count == 0 ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive)) selected.ClearSelection();
            }

            using (BGUsingEditor.DisableGUI(count == 0 || selected.IsSelected(0)))
            {
                if (GUILayout.Button(new GUIContent("", "$(HintTableRowMoveUp)"), BGStyle.ButtonMoveUp))
                    MoveSelectedUp();
            }

            // Move down is also disabled for a single-item list or a selected last row, matching
            // the early exits in MoveSelectedDown.
            using (BGUsingEditor.DisableGUI(count == 0 || list == null || list.Count == 1 ||
                                            selected.IsSelected(list.Count - 1)))
            {
                if (GUILayout.Button(new GUIContent("", "$(HintTableRowMoveDown)"), BGStyle.ButtonMoveDown))
                    MoveSelectedDown();
            }
        }

        /// <summary>
        /// Per-row move button that swaps the current row with the neighbour given by Index when
        /// Condition allows it, keeping the selection flags aligned.
        /// </summary>
        private abstract class ButtonBase : Column
        {
            protected readonly BGEnumTableIncluded<T> table;
            protected readonly bool loopable;

            public ButtonBase(string name, BGEnumTableIncluded<T> table, bool loopable) : base(name)
            {
                this.table = table;
                this.loopable = loopable;
                UseGuiMethod = true;
                GetWidth = () => BGEditorUtility.MinRowHeight;
            }

            public abstract bool Condition(List<Enum> list);

            public override void OnGui(Enum row, BGFieldViewContext context)
            {
                var list = table.Provider();

                // The label reserves the cell in the layout and the button is placed over that
                // same rect, so rows where Condition fails still keep an empty cell of equal
                // width.
                GUILayout.Label("$( )", loopable ? BGStyle.Cell : BGStyle.CellLB, context.Options);
                if (!Condition(list)) return;

                if (!GUI.Button(GUILayoutUtility.GetLastRect(), "$( )", Style)) return;

                (list[table.CurrentRow], list[Index()]) = (list[Index()], list[table.CurrentRow]);
                table.selected.Swap(table.CurrentRow, Index());

                table.CommitChanges(list);
                // Exiting the GUI pass stops the remaining rows from drawing against the reordered
                // list.
                BGEditorUtility.ExitGui();
            }

            protected abstract GUIStyle Style { get; }
            protected abstract int Index();
        }

        private class MoveUpButton : ButtonBase
        {
            public MoveUpButton(BGEnumTableIncluded<T> table) : base("$( )", table, false)
            {
            }

            protected override GUIStyle Style => BGStyle.ButtonMoveUp;

            public override bool Condition(List<Enum> list)
            {
                // Row 0 has no row above, so only rows 1 through Count-1 get an up button.
                return table.CurrentRow >= 1 && table.CurrentRow < list.Count;
            }

            protected override int Index()
            {
                return table.CurrentRow - 1;
            }
        }

        private class MoveDownButton : ButtonBase
        {
            public MoveDownButton(BGEnumTableIncluded<T> table) : base("$( )", table, false)
            {
            }

            protected override GUIStyle Style => BGStyle.ButtonMoveDown;

            public override bool Condition(List<Enum> list)
            {
                // The last row has no row below, so only rows 0 through Count-2 get a down button.
                return table.CurrentRow >= 0 && table.CurrentRow < list.Count - 1;
            }

            protected override int Index()
            {
                return table.CurrentRow + 1;
            }
        }

 

        /// <summary>
        /// Checkbox column bound to the shared selection, so the per-row ticks, the toolbar count
        /// and the bulk moves all use the same state.
        /// </summary>
        private class ColumnService : Column
        {
            private readonly BGCheckbox selected;

            public ColumnService(BGCheckbox selected) : base("$()")
            {
                this.selected = selected;
                GetWidth = () => BGEditorUtility.MinRowHeight;
                UseGuiMethod = true;
                IsServiceColumn = true;
                Tooltip = () => "$(HintSelector)";
            }

            public override void OnGui(Enum row, BGFieldViewContext context)
            {
                selected.ColumnGui(row, context, true);
            }
        }
    }
}
