using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Basic layout manager class.
    /// </summary>
    public abstract class BGLayoutPane:BGView
    {

        public override int ChildrenCount => Children.Count;

        /// <summary>
        /// Add view to this pane.
        /// </summary>
        /// <param name="child">View to be added.</param>
        public BGLayoutPane Add<T>(T child) where T : BGView
        {
            // Returns the pane for chaining; duplicates are not checked.
            Children.Add(child);
            return this;
        }
        
        /// <summary>
        /// Add view to this pane.
        /// </summary>
        /// <param name="child">View to be added.</param>
        /// <param name="index">Child position.</param>
        public BGLayoutPane Add<T>(T child, int index) where T : BGView
        {
            // The index must be within 0..ChildrenCount, or the list throws.
            Children.Insert(index, child);
            return this;
        }
        /// <summary>
        /// Clear all children.
        /// </summary>
        public void Clear()
        {
            Children.Clear();
        }

        /// <summary>
        /// Throws for an index outside the children list.
        /// </summary>
        public BGView this[int i] => Children[i];

        protected readonly List<BGView> Children=new List<BGView>();
    }
}
