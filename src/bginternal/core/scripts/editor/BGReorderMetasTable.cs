/*
 * Shows every meta in the repository as a table so the user can change their order, either one row
 * at a time with arrow buttons or as a multi-row selection moved by toolbar buttons. Every move
 * goes through Status.OnSelected, which swaps two positions in the repository and then calls the
 * onChange callback given to the constructor. Selection state lives in Status, which the name
 * column reads for highlighting and the select column edits.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGReorderMetasTable : BGTableView<BGMetaEntity>
    {
        /// <summary>
        /// Holds the multi-row selection and performs the swaps for both the arrow columns and the
        /// toolbar.
        /// </summary>
        internal readonly Status status;
        /// <summary>
        /// Called after every swap.
        /// </summary>
        internal readonly Action onChange;

        /// <summary>
        /// The row source re-reads the metas from the repository, so each Provider call reflects
        /// the current order.
        /// </summary>
        public BGReorderMetasTable(Action onChange) : base(null, () => BGRepo.I.FindMetas())
        {
            this.onChange = onChange;
            UseScrollView = true;

            status = new Status(this);


            Add(new Column("\u2191")
            {
                GetWidth = () => 40,
                Gui = (row, context) =>
                {
                    GUILayout.Label($"{row.Index}" ?? "\u2191", BGStyle.CellLB, context.Options);
                }
            });
            Add(new Column("Name")
            {
                GetWidth = () => 250,
                Gui = (row, context) =>
                {
                    GUILayout.Label(row.Name, BGStyle.CellLB, context.Options);
                    // Overlays the selection highlight texture on the name cell of each selected
                    // meta.
                    if (BGEditorUtility.EventIsLayout && status.IsSelected(row))
                        GUI.DrawTextureWithTexCoords(context.LastRect, BGTableEntityRowHighlighter.SelectedTexture,
                            new Rect(0, 0, 1, 1));
                }
            });

            Add(new ColumnUp(this));
            Add(new ColumnDown(this));

            Add(new ColumnSelect(this));
        }

        public override void Gui()
        {

            BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack) {padding = new RectOffset(0, 0, 1, 1)}, () =>
            {
                var selectedMetas = Provider();

                GUILayout.FlexibleSpace();


                var selectedCount = status.Count;
                GUILayout.Label("Selected: " + selectedCount.ToString() + " metas", BGStyle.Editor_label);

                using (BGUsingEditor.DisableGUI(selectedCount == 0))
                    if (GUILayout.Button(new GUIContent("Clear", "Clear multirow selection"),
                        selectedCount == 0 ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive))
                        status.Clear();

                // Moving up is disabled when the first meta is selected, since the selected block
                // cannot move any higher. The Down button is disabled likewise for the last meta.
                using (BGUsingEditor.DisableGUI(selectedCount == 0 ||
                                                selectedMetas.Count == 0 ||
                                                status.IsSelected(selectedMetas[0])))
                    if (GUILayout.Button(new GUIContent("Up", "Move selected up"), BGStyle.ButtonMoveUp))
                        MoveSelectedUp();

                using (BGUsingEditor.DisableGUI(selectedCount == 0 ||
                                                selectedMetas.Count == 0 ||
                                                status.IsSelected(selectedMetas[selectedMetas.Count - 1])))
                    if (GUILayout.Button(new GUIContent("Down", "Move selected down"), BGStyle.ButtonMoveDown))
                        MoveSelectedDown();
            });

            // The flag is true only while the base table draws its rows.
            status.drawingTable = true;
            base.Gui();
            status.drawingTable = false;
        }

        /// <summary>
        /// Moves each selected meta one place up. Example: with metas 2 and 3 selected, it swaps
        /// positions 1 and 2, then 2 and 3, so the pair moves up as a block.
        /// </summary>
        public void MoveSelectedUp()
        {
            var metas = Provider();
            if (metas == null || metas.Count < 2) return;
            if (status.IsSelected(metas[0])) return;
            // Goes top-down, so a meta that has just moved into slot i - 1 is never reached again
            // and moves only once.
            for (var i = 1; i < metas.Count; i++)
            {
                var meta = metas[i];
                if (!status.IsSelected(meta)) continue;
                status.OnSelected(i - 1, i);
            }
        }

        public void MoveSelectedDown()
        {
            var metas = Provider();
            if (metas == null || metas.Count < 2) return;
            if (status.IsSelected(metas[metas.Count - 1])) return;
            // Goes bottom-up for the same reason as the upward move.
            for (var i = metas.Count - 2; i >= 0; i--)
            {
                var meta = metas[i];
                if (!status.IsSelected(meta)) continue;
                status.OnSelected(i + 1, i);
            }
        }

        internal class Status : BGTableSelection
        {
            private readonly BGReorderMetasTable host;
            public bool drawingTable;
            public int current;

            public Status(BGReorderMetasTable host)
            {
                this.host = host;
            }

            /// <summary>
            /// Swaps two repository positions; the argument order does not change the result.
            /// </summary>
            public void OnSelected(int target, int source)
            {
                BGRepo.I.SwapMetas(target, source);
                host.onChange();
            }
        }

        /// <summary>
        /// Base for the per-row up and down buttons. Subclasses decide whether a row gets a button,
        /// which neighbour it swaps with, and how the button looks.
        /// </summary>
        private abstract class ColumnMoveTo : Column
        {
            protected readonly BGReorderMetasTable host;

            protected ColumnMoveTo(string name, BGReorderMetasTable host) : base(name)
            {
                this.host = host;
                UseGuiMethod = true;
                GetWidth = () => BGEditorUtility.MinRowHeight;
            }

            public override void OnGui(BGMetaEntity row, BGFieldViewContext context)
            {
                var metas = host.Provider();
                GUILayout.Label("\u2191", BGStyle.CellLB, context.Options);

                // Rows that cannot move in this direction keep only the plain label.
                if (!ForIndex(metas)) return;

                // The button is drawn over the label's rect.
                if (!GUI.Button(GUILayoutUtility.GetLastRect(), "\u2191", Style())) return;

                var current = metas[host.CurrentRow];
                var other = metas[TargetIndex()];

                metas[host.CurrentRow] = other;
                metas[TargetIndex()] = current;
                // After swapping the local list entries, the same swap is applied to the
                // repository, and ExitGui stops the pass whose rows are now stale.
                host.status.OnSelected(host.CurrentRow, TargetIndex());
                BGEditorUtility.ExitGui();
            }

            public abstract bool ForIndex(List<BGMetaEntity> metas);
            protected abstract int TargetIndex();
            protected abstract GUIStyle Style();
        }

        private class ColumnUp : ColumnMoveTo
        {
            public ColumnUp(BGReorderMetasTable host) : base("↑", host)
            {
            }

            protected override GUIStyle Style()
            {
                return BGStyle.ButtonMoveUp;
            }

            public override bool ForIndex(List<BGMetaEntity> metas)
            {
                // With five metas, rows 1 to 4 get an up button and row 0 does not.
                return host.CurrentRow >= 1 && host.CurrentRow < metas.Count;
            }

            protected override int TargetIndex()
            {
                return host.CurrentRow - 1;
            }
        }

        private class ColumnDown : ColumnMoveTo
        {
            public ColumnDown(BGReorderMetasTable host) : base("↓", host)
            {
            }

            protected override GUIStyle Style()
            {
                return BGStyle.ButtonMoveDown;
            }

            public override bool ForIndex(List<BGMetaEntity> metas)
            {
                // With five metas, rows 0 to 3 get a down button and row 4 does not.
                return host.CurrentRow >= 0 && host.CurrentRow < metas.Count - 1;
            }

            protected override int TargetIndex()
            {
                return host.CurrentRow + 1;
            }
        }

        /// <summary>
        /// Service column whose cells toggle the row's membership in the multi-row selection.
        /// </summary>
        private class ColumnSelect : Column
        {
            private readonly BGReorderMetasTable host;

            public ColumnSelect(BGReorderMetasTable host) : base("Select")
            {
                this.host = host;
                GetWidth = () => BGEditorUtility.MinRowHeight;
                UseGuiMethod = true;
                IsServiceColumn = true;
                Tooltip = () => "Select for Reordering [CTRL , SHIFT available]";
            }

            public override void OnGui(BGMetaEntity row, BGFieldViewContext context)
            {
                host.status.ColumnGui(row, context, true);
            }
        }
    }
}
