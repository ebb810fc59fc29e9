/*
 * Editor table for reordering the fields of a meta entity, either as a selected group or one row
 * at a time. Gui draws a header with the selected count and clear, move-up and move-down buttons,
 * then draws the base table while the selection is locked. Every move ends in
 * Selection.SwapIndexes, which swaps the two positions on the entity itself. Per-row buttons also
 * swap the list returned by Provider so it matches the entity order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGReorderFieldsTable : BGTableView<BGField>
	{
		/// <summary>
		/// Shared by the header buttons, the move columns and the service column; it performs the
		/// actual swaps on the entity.
		/// </summary>
		internal readonly Selection selection;
		/// <summary>
		/// The entity whose field order SwapIndexes changes.
		/// </summary>
		internal readonly BGMetaEntity entity;

		#region Init

		#endregion

		public override void Gui()
		{
			//zoom
			BGEditorUtility.Horizontal(ZoomGui);

			//lock selection 
			selection.locked = true;
			// Locking only for the base draw keeps rows from changing selection while the cells
			// render; the header above is drawn unlocked.
			base.Gui();
			selection.locked = false;
		}

		public void MoveSelectedUp()
		{
			var fields = Provider();

			// Null or single-field lists have nothing to reorder.
			if (fields == null || fields.Count < 2) return;

			//first selected
			if (selection.IsSelected(fields[0])) return;

			// If the first field is selected, the method has already returned, so a selected block
			// touching the top never moves. Ascending order moves a contiguous block as a unit:
			// with A,B,C and B,C selected, swaps (0,1) then (1,2) give B,A,C then B,C,A.
			for (var i = 1; i < fields.Count; i++)
			{
				var field = fields[i];

				if (selection.IsSelected(field)) selection.SwapIndexes(i - 1, i);
			}
		}

		public void MoveSelectedDown()
		{
			var fields = Provider();

			if (fields == null || fields.Count < 2) return;

			//last selected
			if (selection.IsSelected(fields[fields.Count - 1])) return;

			// Descending order mirrors the up case, so a selected block moves down as a unit. A
			// selected last field already stopped the whole move.
			for (var i = fields.Count - 2; i >= 0; i--)
			{
				var field = fields[i];

				if (selection.IsSelected(field)) selection.SwapIndexes(i + 1, i);
			}
		}

		/*********************private********************************/

		private void ZoomGui()
		{
			var fields = Provider();
			GUILayout.FlexibleSpace();
			// The button enable checks use this count taken before any click, so they all see the
			// same state.
			var count = selection.Count;
			GUILayout.Label(BGEditorLocales.Inst.SelectedFieldsTableLabel + count + BGEditorLocales.Inst.SelectedFieldsTableLabel2, BGStyle.Editor_label);
			using (BGUsingEditor.DisableGUI(count == 0))
			{
				if (GUILayout.Button(
					new GUIContent("", BGEditorLocales.Inst.FilterTableClearButtonHint),
					count == 0 ? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive)) selection.Clear();
			}

			using (BGUsingEditor.DisableGUI(count == 0 || fields.Count == 0 || selection.IsSelected(fields[0]))) if (GUILayout.Button(new GUIContent("", BGEditorLocales.Inst.ButtonMoveUpHint), BGStyle.ButtonMoveUp)) MoveSelectedUp();
			using (BGUsingEditor.DisableGUI(count == 0 || fields.Count == 0 || selection.IsSelected(fields[fields.Count - 1]))) if (GUILayout.Button(new GUIContent("", BGEditorLocales.Inst.ButtonMoveDownHint), BGStyle.ButtonMoveDown)) MoveSelectedDown();
		}

		#region Selection

		internal class Selection : BGTableSelection
		{
			private readonly BGReorderFieldsTable table;
            //is set to true by a view in order to disable selections 
            public bool locked;

			public int editType;

			public Selection(BGReorderFieldsTable table)
			{
				this.table = table;
			}

			public void SwapIndexes(int index1, int index2)
			{
				table.entity.SwapFields(index1, index2);
			}
		}

		#endregion

		private class MoveUpColumn : VGColumn
		{
			public MoveUpColumn(BGReorderFieldsTable table) : base(BGEditorLocales.Inst.TableFieldMoveUp, table)
			{
			}

			protected override GUIStyle Style => BGStyle.ButtonMoveUp;

			public override bool ShowGui(List<BGField> fields)
			{
				// Hidden on the first row, which has no row above to swap with.
				return table.CurrentRow >= 1 && table.CurrentRow < fields.Count;
			}

			protected override int TargetIndex => table.CurrentRow - 1;
		}

		private class MoveDownColumn : VGColumn
		{
			public MoveDownColumn(BGReorderFieldsTable table) : base(BGEditorLocales.Inst.TableFieldMoveDown, table)
			{
			}

			protected override GUIStyle Style => BGStyle.ButtonMoveDown;

			public override bool ShowGui(List<BGField> fields)
			{
				// Hidden on the last row, which has no row below.
				return table.CurrentRow >= 0 && table.CurrentRow < fields.Count - 1;
			}

			protected override int TargetIndex => table.CurrentRow + 1;
		}

		private abstract class VGColumn : BGTableView<BGField>.Column
		{
			protected readonly BGReorderFieldsTable table;

			protected VGColumn(string name, BGReorderFieldsTable table) : base(name)
			{
				this.table = table;
				UseGuiMethod = true;
				// Width equals the row height, so each button cell is square.
				GetWidth = () => BGEditorUtility.MinRowHeight;
			}

			public override void OnGui(BGField field, BGFieldViewContext context)
			{
				var fields = table.Provider();
				// The empty label reserves the cell, and GetLastRect then gives its rectangle for
				// the button.
				GUILayout.Label("", BGStyle.CellLB, context.Options);

				if (!ShowGui(fields)) return;


				if (!GUI.Button(GUILayoutUtility.GetLastRect(), "", Style)) return;

				//swap fields
				var targetField = fields[TargetIndex];
				var currentField = fields[table.CurrentRow];
				// Swaps the provided list as well as the entity, so this frame's list matches the
				// new order.
				fields[table.CurrentRow] = targetField;
				fields[TargetIndex] = currentField;

				//fix selection
				table.selection.SwapIndexes(table.CurrentRow, TargetIndex);

				BGEditorUtility.ExitGui();
			}

			public abstract bool ShowGui(List<BGField> fields);
			protected abstract int TargetIndex { get; }
			protected abstract GUIStyle Style { get; }
		}

		private class IsServiceColumn : BGTableView<BGField>.Column
		{
			private readonly BGReorderFieldsTable table;

			public IsServiceColumn(BGReorderFieldsTable table) : base(BGEditorLocales.Inst.Service)
			{
				this.table = table;
				GetWidth = () => BGEditorUtility.MinRowHeight;
				UseGuiMethod = true;
				IsServiceColumn = true;

				Tooltip = () => BGEditorLocales.Inst.TableSelectAllHint;
			}

			public override void OnGui(BGField field, BGFieldViewContext context)
			{
				table.selection.ColumnGui(field, context, true);
			}
		}
	}
}
