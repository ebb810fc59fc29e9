/*
 * Draws a thin splitter bar in editor GUI and turns mouse presses and drags on it into offsets for
 * the caller. Process reserves or receives a rect, draws the bar, and then handles input. A
 * mouse-down inside the input rect records the starting coordinate and calls resizeStarted; later
 * drag events pass the distance moved since that start to dragging; mouse-up or leaving the window
 * ends the drag. The input rect may be wider than the drawn bar to give a larger grab area, and
 * the axis is horizontal unless useVertical is set.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGResizer
    {
        
        private Texture2D tecture2DResizeBar;

        private Vector2 resizerHeighRange = new Vector2(4, 4);

        //-1 not inited
        private float movePos = -1;
        /// <summary>
        /// When true the bar texture is not drawn, but input is still handled.
        /// </summary>
        private readonly bool skipUi;
        private readonly bool useVertical;

        public BGResizer(bool skipUi=false, bool useVertical = false)
        {
            this.skipUi = skipUi;
            this.useVertical = useVertical;
        }

        public bool Active => movePos >= 0;

        public void Process(int width, float height,  Action<float> resizeStarted, Action<float> dragging)
        {
            Process(width, width, height, resizeStarted, dragging);
        }

        public void Process(int guiWidth, int inputWidth, float height,  Action<float> resizeStarted, Action<float> dragging)
        {
            var bgRect = GUILayoutUtility.GetRect(GUIContent.none, GUIStyle.none, GUILayout.Width(guiWidth), GUILayout.Height(height));
            
            // Widens the hit area evenly on both sides: a 4-pixel bar with an inputWidth of 10
            // gets a 10-pixel input rect that starts 3 pixels to its left.
            var inputRect = inputWidth == guiWidth ? bgRect : new Rect(bgRect.x-(inputWidth-guiWidth)*0.5f, bgRect.y, bgRect.width+inputWidth-guiWidth, bgRect.height);
            Process(bgRect, inputRect, resizeStarted, dragging);
        }

        public void Process(Rect rect,  Action<float> resizeStarted, Action<float> dragging, bool forceMouseDown = false)
        {
            Process(rect, rect, resizeStarted, dragging, forceMouseDown);
        }

        public void Process(Rect guiRect, Rect inputRect, Action<float> resizeStarted, Action<float> dragging, bool forceMouseDown = false)
        {
            Gui(guiRect);
            Input(inputRect, resizeStarted, dragging, forceMouseDown);
        }

        public void Input(Rect rect,  Action<float> resizeStarted, Action<float> dragging, bool forceMouseDown = false)
        {
            var inputEvent = Event.current;
            var mousePos = inputEvent.mousePosition;
            var eventType = inputEvent.type;

            // An event that ends a drag is not processed further here, so a new press is not
            // handled on that same event.
            if (CheckCancellation()) return;
            EditorGUIUtility.AddCursorRect(rect, useVertical ? MouseCursor.ResizeVertical : MouseCursor.ResizeHorizontal);
            // forceMouseDown lets a caller start a drag on an event other than mouse-down, as long
            // as the mouse is inside the rect.
            if (eventType == EventType.MouseDown || forceMouseDown)
            {
                if (rect.Contains(mousePos))
                {
                    movePos = useVertical ? mousePos.y : mousePos.x;
                    resizeStarted?.Invoke(movePos);
                    // Using the event keeps other controls under the bar from also reacting to the
                    // press.
                    inputEvent.Use();
                    return;
                }
                else movePos = -1;
            }

            if (movePos > 0)
            {
                if (eventType == EventType.MouseDrag)
                {
                    // dragging receives the offset from the press point, not from the previous
                    // drag event, so it should be applied to the size recorded when resizeStarted
                    // ran.
                    if (useVertical) dragging(mousePos.y - movePos);
                    else dragging(mousePos.x - movePos);
                }
            }
        }

        public bool CheckCancellation()
        {
            var eventType = Event.current.type;
            if (movePos > 0)
            {
                if (eventType == EventType.MouseUp || eventType == EventType.MouseLeaveWindow)
                {
                    movePos = -1;
                    return true;
                }
            }

            return false;
        }


        public void Gui(Rect rect)
        {
            // The texture is drawn 2 pixels lower than the given rect.
            if (!skipUi)
                GUI.DrawTextureWithTexCoords(new Rect(rect)
                {
                    y = rect.y + 2
                }, BGBinaryResources.BGCheckerbox.Texture, new Rect(0, 0, 1, 1));
        }
    }
}
