// Stand-in for Unity's API (IMGUI layout): one running layout group, placing rects top to bottom or left to right.
using System;
using UnityEngine;

namespace UnityStandIn
{
    internal sealed class LayoutGroup
    {
        /// <summary>
        /// Every item is followed by this fixed gap, where Unity spaces items by their styles'
        /// margins.
        /// </summary>
        private const float Spacing = 2f;

        private readonly bool horizontal;
        private readonly float x;
        private readonly float y;
        private readonly float width;
        private float used;
        private float across;

        public readonly float FixedWidth;
        public readonly float FixedHeight;

        public LayoutGroup(bool horizontal, float x, float y, float width, float fixedWidth, float fixedHeight)
        {
            this.horizontal = horizontal;
            this.x = x;
            this.y = y;
            this.width = width;
            FixedWidth = fixedWidth;
            FixedHeight = fixedHeight;
        }

        public Vector2 Cursor
        {
            get { return horizontal ? new Vector2(x + used, y) : new Vector2(x, y + used); }
        }

        public float Remaining
        {
            get
            {
                var remaining = horizontal ? width - used : width;
                return remaining > 0 ? remaining : 100;
            }
        }

        public Vector2 Size
        {
            get
            {
                var length = Math.Max(used - Spacing, 0);
                return new Vector2(FixedWidth > 0 ? FixedWidth : horizontal ? length : width, FixedHeight > 0 ? FixedHeight : horizontal ? across : length);
            }
        }

        public Rect Next(float itemWidth, float itemHeight, bool stretch)
        {
            Rect rect;
            // Horizontal items keep their width even when stretch is set, whereas Unity shares a
            // row's spare width among them.
            if (horizontal)
            {
                rect = new Rect(x + used, y, itemWidth, itemHeight);
                used += itemWidth + Spacing;
                across = Math.Max(across, itemHeight);
            }
            else
            {
                rect = new Rect(x, y + used, stretch ? width : itemWidth, itemHeight);
                used += itemHeight + Spacing;
            }
            return rect;
        }

        public void Skip(float pixels)
        {
            used += pixels;
        }
    }
}
