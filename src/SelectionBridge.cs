using System;
using BansheeGz.BGDatabase.Editor;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Keeps the selection as one bit per row position, not per object: every call acts on
    /// pairedIndex and ignores its argument.
    /// </summary>
    internal class SelectionBridge : BGTableSelectionA<object> //the type parameter isn't important
    {
        private readonly System.Func<int> counter;
        private readonly System.Collections.BitArray selected;

        /// <summary>
        /// Needs to be set before interacting with the component, so that it knows which index of the BitArray it needs to interact with
        /// </summary>
        public bool requested;
        public int pairedIndex;
        
        public SelectionBridge(System.Func<int> counter)
        {
            this.counter = counter;
            // The size is read once here; afterwards the bit count changes only through
            // OnCountChanged and OnRemoveAtIndex.
            selected = new System.Collections.BitArray(counter());
        }

        public override int Count
        {
            get
            {
                //How many selected
                int count = 0;
                for (int i = 0; i < selected.Count; i++)
                {
                    if (selected.Get(i)) count++;
                }

                return count;
            }
        }

        public override void Clear()
        {
            selected.SetAll(false);
        }

        public override bool Add(object obj)
        {
            // Throws unless requested is set, and BitArray throws if pairedIndex is outside the
            // bits.
            PairCheck();
            selected.Set(pairedIndex, true);
            return true;
        }

        public override bool Remove(object obj)
        {
            PairCheck();
            selected.Set(pairedIndex, false);
            return true;
        }

        public override bool IsSelected(object obj)
        {
            PairCheck();
            return selected.Get(pairedIndex);
        }

        private void PairCheck()
        {
            if (!requested) throw new Exception("Pairing index not set");
        }
        
        public void OnCountChanged()
        {
            //Can force resetting to larger size, but shrinking would reorder items in the bitarray.
            int newCount = counter();
            if (newCount > selected.Count)
            {
                // New bits start unselected, so growing from 3 to 5 adds two unselected rows.
                selected.Length = newCount;
            }
        }

        /// <summary>
        /// Shift elements left.
        /// </summary>
        /// <param name="index"></param>
        public void OnRemoveAtIndex(int index)
        {
            // Example: bits 1,0,1 with index 0 become 0,1. On an empty array the length drop below
            // throws.
            for (int i = index; i < selected.Count - 1; i++)
            {
                selected[i] = selected[i + 1];
            }

            selected.Length--;
        }

        public void OnSwap(int from, int to)
        {
            (selected[from], selected[to]) = (selected[to], selected[from]);
        }

        public bool Get(int index)
        {
            return selected[index];
        }
        public void Clean()
        {
            for (int i = 0; i < selected.Count; i++)
            {
                selected[i] = false;
            }
        }
    }
}
