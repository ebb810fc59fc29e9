/*
 * Generic logic for a selection column: ColumnGui draws a cell, shows a marker when the row is
 * selected, and handles mouse events inside that cell. A mouse down picks adding or removing from
 * the row's current state and applies it, a drag into other cells applies the same mode to each,
 * and a mouse up ends the mode. Subclasses provide the storage through Add, Remove, IsSelected,
 * Clear and Count.
 */
using System;
using BansheeGz.BGDatabase.Editor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGTableSelectionA<T>
    {
        /// <summary>
        /// Kept between ColumnGui calls for different rows, so one drag applies one mode to every
        /// row it passes.
        /// </summary>
        protected StateEnum state;

        public event Action SelectionChanged;


        public abstract int Count { get; }

        public abstract bool Add(T obj);
        public abstract bool Remove(T obj);
        public abstract bool IsSelected(T obj);


        public void ColumnGui(T entity, BGFieldViewContext context, bool last)
        {
            //draw back
            GUILayout.Label(Tags.BlackChar, last ? BGStyle.Cell : BGStyle.CellLB, context.Options);
            var rect = GUILayoutUtility.GetLastRect();

            //draw green circle if needed
            if (IsSelected(entity))
                GUI.DrawTexture(
                    new Rect(rect) {height = BGEditorUtility.MinRowHeight, width = BGEditorUtility.MinRowHeight},
                    BGBinaryResources.BGSelected.Texture);

            //Add/Remove selection
            var e = Event.current;
            // Only mouse events inside this row's cell are handled.
            if (!e.isMouse || !rect.Contains(e.mousePosition)) return;

            switch (e.type)
            {
                //mouse down
                case EventType.MouseDown:
                    // Example: pressing on a selected row sets Removing, so dragging onto other
                    // rows then deselects them.
                    state = IsSelected(entity) ? StateEnum.Removing : StateEnum.Adding;
                    DoIt(entity);
                    break;
                //mouse up
                case EventType.MouseUp:
                    state = StateEnum.None;
                    break;
                //Entering a region beginning from another one
                case EventType.MouseDrag:
                    DoIt(entity);
                    break;
            }
        }

        /// <summary>
        /// The event is raised and the GUI pass ended only when Add or Remove reports a change; in
        /// the None state nothing happens.
        /// </summary>
        private void DoIt(T arg)
        {
            switch (state)
            {
                case StateEnum.Adding:
                    if (Add(arg))
                    {
                        FireSelectionChangedEvent();
                        GUIUtility.ExitGUI();
                    }

                    break;
                case StateEnum.Removing:
                    if (Remove(arg))
                    {
                        FireSelectionChangedEvent();
                        GUIUtility.ExitGUI();
                    }

                    break;
            }
        }

        protected void FireSelectionChangedEvent()
        {
            SelectionChanged?.Invoke();
        }

        public abstract void Clear();

        protected enum StateEnum
        {
            None,
            Adding,
            Removing
        }
    }
}
