/*
 * Shows an editor table of related entities read through a getter and written back through a
 * setter. Rows can be reordered, multi-selected, removed with a right click, or cleared. Each read
 * goes through Provider, which refills one reused list from the getter. Each change edits that
 * list in place, adjusts the row selection and passes the same list to the setter. Gui draws the
 * selection, then the toolbar, then the table, with the selection switched into in-table mode
 * while the table is drawn.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{

    public class BGRelatedEntitiesTable : BGTableView<BGEntity>
    {

        /// <summary>
        /// Called by the toolbar's Clear button. The table does not empty the list itself, so this
        /// callback must do it.
        /// </summary>
        public Action OnClear;

        /// <summary>
        /// Reused buffer returned by Provider, so callers that edit it are editing the list later
        /// passed to thisSetter.
        /// </summary>
        private readonly List<BGEntity> gettedList = new List<BGEntity>();
        private readonly Func<List<BGEntity>> thisGetter;
        private readonly Action<List<BGEntity>> thisSetter;
        private readonly BGEntityViewContext entityViewContext;

        /// <summary>
        /// If true then meta name would be included, e.g. Villain |Chuck. False by default
        /// </summary>
        public bool IncludeMetaName = false;

        public Func<int> getWidth;

        /// <summary>
        /// If returns true, then default right click processing is skipped. This way you are able to perform your own operation on right click.
        /// </summary>
        public Func<BGEntity, bool> RightClickInterceptor;

        private readonly BGRowSelection selection;

        /// <summary>
        /// The base class gets null, and Provider is assigned afterwards. The final Provider() call
        /// fills the buffer before the first draw.
        /// </summary>
        public BGRelatedEntitiesTable(Func<List<BGEntity>> getter, Action<List<BGEntity>> setter, Func<int> getWidthTemp, BGEntityViewContext entityViewContext) : base(null)
        {

            thisGetter = getter;
            thisSetter = setter;
            this.entityViewContext = entityViewContext;
            getWidth = getWidthTemp;
            UseScrollView = true;
            // A null or empty getter result leaves the buffer empty rather than null, so callers
            // may still see a Count of 0.
            Provider = () =>
            {
                gettedList.Clear();
                var list = thisGetter();
                if (list?.Count>0)
                    gettedList.AddRange(list);
                return gettedList;
            };

            selection = new BGRowSelection(() => Provider()?.Count ?? 0);

            Add(new Column("Related entity")
            {
                Gui = OnCustomTableGui,
                GetWidth = () => getWidth() - BGEditorUtility.MinRowHeight * 3.3f,
            }, -1);

            Add(new MoveUp(this), -1);
            Add(new MoveDown(this), -1);
            Add(new DeleteColumn(this), -1);
            Provider();
        }

        /// <summary>
        /// The selection is drawn twice, once outside the table and once with InTableGui set. The
        /// flag is reset after base.Gui so later draws start outside table mode.
        /// </summary>
        public override void Gui()
        {
            selection.OnGui();
            BGEditorUtility.Horizontal(HUD);
            selection.InTableGui = true;
            selection.OnGui();
            base.Gui();
            selection.InTableGui = false;
        }


        /// <summary>
        /// Nothing moves if row 0 is selected, so a selected block never runs past the top. Walking
        /// up from index 1 moves each selected row one step up. For example, rows 1 and 2 of
        /// [A,B,C] give [B,C,A].
        /// </summary>
        public void MoveSelectedUp()
        {
            var list = Provider();
            if (list == null || list.Count < 2) return;

            //first line
            if (selection.IsSelected(0)) return;

            for (var index = 1; index < list.Count; index++)
            {
                if(!selection.IsSelected(index)) continue;
                (list[index], list[index - 1]) = (list[index - 1], list[index]);
                selection.TableMoved(index - 1, index);
            }
            
            thisSetter(list);

        }

        /// <summary>
        /// Mirrors MoveSelectedUp. It stops if the last row is selected and walks down from Count-2
        /// so that consecutive selected rows move together.
        /// </summary>
        public void MoveSelectedDown()
        {
            var list = Provider();
            if (list == null || list.Count < 2) return;

            //last line
            if (selection.IsSelected(list.Count-1)) return;

            for (var index = list.Count-2; index >= 0; index--)
            {
                if(!selection.IsSelected(index)) continue;
                (list[index], list[index + 1]) = (list[index + 1], list[index]);
                selection.TableMoved(index + 1, index);
            }

            thisSetter(list);

        }

        private void HUD()
        {
            var list = Provider();

            // Clear is disabled for an empty list. After a clear, ExitGUI aborts the rest of this
            // frame's layout because the rows have changed.
            using (BGUsingEditor.DisableGUI(list==null || list.Count==0))
                if (BGEditorUtility.Button(new GUIContent("Clear",
                    "Clear related entities (does not deletes them, only removes relation)"), 0))
                {
                    selection.Clear();
                    OnClear?.Invoke();
                    GUIUtility.ExitGUI();
                }
                    
            GUILayout.FlexibleSpace();
            var count=selection.Count;
            GUILayout.Label("Selected: " + count + " rows selected", BGStyle.Editor_label);

            using (BGUsingEditor.DisableGUI(count==0))
                if (GUILayout.Button(new GUIContent("",
                    "Clear row selection"), count==0? BGStyle.ButtonClearFilter : BGStyle.ButtonClearFilterActive)) selection.DeselectAll();


            // These disable conditions match the early returns in MoveSelectedUp and
            // MoveSelectedDown, so the buttons are only active when a move can happen.
            using (BGUsingEditor.DisableGUI(count==0 || selection.IsSelected(0)))
                if (GUILayout.Button(new GUIContent("",
                    "Move selected entities one position up"), BGStyle.ButtonMoveUp))
                    MoveSelectedUp();

            using (BGUsingEditor.DisableGUI(count==0 || list==null || list.Count==1 || selection.IsSelected(list.Count-1)))
                if (GUILayout.Button(new GUIContent("",
                    "Move selected entities one position down"), BGStyle.ButtonMoveDown))
                    MoveSelectedDown();


        }

        /// <summary>
        /// Base for the per-row swap buttons. Subclasses supply the neighbour index and a bounds
        /// check through Accepts.
        /// </summary>
        private abstract class ABgRelatedEntitiesTable : Column
        {
            protected readonly BGRelatedEntitiesTable View;
            protected readonly bool IsService;

            protected ABgRelatedEntitiesTable(String text, BGRelatedEntitiesTable view, bool isService) : base(text)
            {
                View = view;
                IsService = isService;
                UseGuiMethod = true;
                GetWidth = () => BGEditorUtility.MinRowHeight;
            }

            public override void OnGui(BGEntity row, BGFieldViewContext context)
            {
                var list = View.Provider();
                // The empty label reserves the cell, and the button is then drawn over that rect
                // taken from GetLastRect.
                GUILayout.Label("", IsService ? BGStyle.Cell : BGStyle.CellLB, context.Options);
                if (Accepts(list) && GUI.Button(GUILayoutUtility.GetLastRect(), "", GetStyle()))
                {
                    (list[View.CurrentRow], list[GetSwapIndex()]) = (list[GetSwapIndex()], list[View.CurrentRow]);
                    View.selection.TableMoved(View.CurrentRow, GetSwapIndex());
                    View.thisSetter(list);
                    BGEditorUtility.ExitGui();
                }
            }

            public abstract bool Accepts(List<BGEntity> list);

            protected abstract int GetSwapIndex();
            protected abstract GUIStyle GetStyle();
        }

        private class MoveUp : ABgRelatedEntitiesTable
        {
            public MoveUp(BGRelatedEntitiesTable parent) : base("Up", parent, false)
            {
            }

            protected override GUIStyle GetStyle() => BGStyle.ButtonMoveUp;

            /// <summary>
            /// Row 0 has no upper neighbour, so the up button does nothing there.
            /// </summary>
            public override bool Accepts(List<BGEntity> list) => View.CurrentRow >= 1 && View.CurrentRow < list.Count;
            protected override int GetSwapIndex() => View.CurrentRow - 1;
        }

        private class MoveDown : ABgRelatedEntitiesTable
        {
            public MoveDown(BGRelatedEntitiesTable parent) : base("Down", parent, false)
            {
            }

            protected override GUIStyle GetStyle() => BGStyle.ButtonMoveDown;

            /// <summary>
            /// The last row (Count-1) has no lower neighbour, so the down button accepts rows 0 to
            /// Count-2 only.
            /// </summary>
            public override bool Accepts(List<BGEntity> list) => View.CurrentRow >= 0 && View.CurrentRow < list.Count - 1;
            protected override int GetSwapIndex() => View.CurrentRow + 1;
        }

        private class DeleteColumn : Column
        {
            private readonly BGRelatedEntitiesTable parent;
            public DeleteColumn(BGRelatedEntitiesTable parent) : base("Select")
            {
                this.parent = parent;
                GetWidth = () => BGEditorUtility.MinRowHeight;
                UseGuiMethod = true;
                IsServiceColumn = true;
                Tooltip = () => "Select rows";
            }
            public override void OnGui(BGEntity row, BGFieldViewContext context)
            {
                // Draws the row-selection control for this row through the shared selection
                // object.
                parent.selection.ColumnGui(row, context, true);
            }

        }

        private void OnCustomTableGui(BGEntity entity, BGFieldViewContext context)
        {

            // Keeps the selection's current row in step with the table, so selection calls refer
            // to the row being drawn.
            selection.CurrentRow = CurrentRow;

            GUILayout.Label((IncludeMetaName? entity.MetaName + " |": "") + BGEditorUtility.GetEntityName(entity), BGStyle.CellLB, context.Options);
            var rect = context.LastRect;
            if (selection.IsSelected(entity)) GUI.DrawTextureWithTexCoords(context.LastRect, BGTableEntityRowHighlighter.SelectedTexture, new Rect(0, 0, 1, 1));

            // Only a right mouse-down (button 1) inside this cell goes on to the interceptor or
            // removal.
            if (Event.current.type != EventType.MouseDown || Event.current.button != 1 || !rect.Contains(Event.current.mousePosition)) return;

            //right click interceptor
            if (RightClickInterceptor?.Invoke(entity) ?? false) return;

            //remove
            var list = Provider();
            // Guards against a row index that no longer fits the freshly fetched list.
            if (CurrentRow < 0 || CurrentRow >= list.Count) return;

            //deleting
            list.RemoveAt(CurrentRow);
            // Removes the row from the list and tells the selection to forget it, writes the list
            // back, then ends the frame so no stale rows are drawn.
            selection.Forget(CurrentRow);
            thisSetter(list);
            BGEditorUtility.ExitGui();

        }

    }
}
