/*
 * Lets the user drag the bottom edge of a header cell to change row height. Heights are clamped
 * between MinRowHeight and MaxHeight, which defaults to five times MinRowHeight. Start stores the
 * current height, and Process captures it when a drag begins, then passes the clamped starting
 * height plus the drag offset to the setter.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGTableViewHeightResizer
    {
        public float MaxHeight {private get; set; } = GetMaxRowHeight();

        private float initial;
        private float height;
        private readonly BGResizer resizer = new BGResizer(true, true);

        public void Start(float height)
        {
            this.height = ClampedHeight(height);
        }

        public bool Process(System.Action<float> heightSetter, Rect lastRect, bool forceMouseDown = false)
        {
            // The grab area is an 8-pixel band centered on the rectangle's bottom edge.
            resizer.Process(new Rect(lastRect.x, lastRect.yMax - 4, lastRect.width, 8),
                (b) => { initial = height; },
                (b) =>
                {
                    // Example: starting at 20, dragged 150 down, with MaxHeight 100, the new
                    // height is 100.
                    float newHeight = ClampedHeight(initial + b, MaxHeight);
                    heightSetter(newHeight);
                    // Ends the current GUI pass right after the height is applied, so the rest of
                    // this pass does not draw with the old height.
                    GUIUtility.ExitGUI();
                },
                forceMouseDown);
            return resizer.Active;
        }

        private float ClampedHeight(float b, float max)
        {
            return Mathf.Clamp(b, GetMinRowHeight(), max);
        }

        public static float ClampedHeight(float height)
        {
            return Mathf.Clamp(height, GetMinRowHeight(), GetMaxRowHeight());
        }

        private static float GetMinRowHeight()
        {
            return BGEditorUtility.MinRowHeight;
        }

        private static float GetMaxRowHeight()
        {
            return GetMinRowHeight() * 5;
        }

        public void CheckCancellation()
        {
            resizer.CheckCancellation();
        }
    }
}
