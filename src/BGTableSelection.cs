/*
 * Selection of database objects kept as a set of their ids. Add and Remove do not raise the change
 * event, because the base class raises it after a successful change; Clear raises it itself. Move
 * shifts every selected row one step up or down, using a caller-supplied index lookup, row count
 * and swap.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase.Editor;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTableSelection : BGTableSelectionA<BGObject>
    {
        protected readonly HashSet<BGId> selected = new HashSet<BGId>();

        public HashSet<BGId> Selected => selected;

        public override int Count => selected.Count;

        public override void Clear()
        {
            selected.Clear();
            FireSelectionChangedEvent();
        }

        public override bool Add(BGObject obj)
        {
            // Returns false when the id is already present, and the base class then skips the
            // event and the GUI exit.
            return selected.Add(obj.Id);
        }

        public override bool Remove(BGObject obj)
        {
            return selected.Remove(obj.Id);
        }

        public override bool IsSelected(BGObject obj)
        {
            return selected.Count != 0 && selected.Contains(obj.Id);
        }

        protected bool Move(bool up, System.Func<BGId, BGIndexableI> getIndex, System.Func<int> count,
            System.Action<int, int> swap)
        {
            if (selected.Count == 0) return false;

            var list = new List<int>(selected.Count);

            var min = int.MaxValue;
            var max = -1;
            foreach (var id in selected)
            {
                var indexable = getIndex(id);
                // Ids whose row can no longer be found are skipped.
                if (indexable == null) continue;
                if (min > indexable.Index) min = indexable.Index;
                if (max < indexable.Index) max = indexable.Index;

                list.Add(indexable.Index);
            }

            // Nothing is moved when none of the selected ids could be found.
            if (list.Count == 0) return false; //everything deleted

            // A selection that touches the first row cannot move up, and one that touches the last
            // row cannot move down; ExitIf checks both before any swap.
            BGEditorUtility.ExitIf(up && min == 0, Tags.Top);
            BGEditorUtility.ExitIf(!up && max == count() - 1, Tags.Bottom);

            BGEditorUtility.ResetHotControl();

            // Moving up swaps in ascending order and moving down in descending order, so
            // neighbouring selected rows do not swap with each other. Example: rows 2 and 3 moving
            // up give swap(2,1) then swap(3,2), and they end at rows 1 and 2.
            list.Sort();

            if (!up) list.Reverse();

            foreach (var i in list) swap(i, up ? i - 1 : i + 1);

            return true;
        }
    }
}
