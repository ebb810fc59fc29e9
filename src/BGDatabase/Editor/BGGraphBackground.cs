/*
 * Draws a grid background for a GraphView with immediate-mode GL calls: a filled rectangle, then
 * fine and coarse vertical lines, then fine and coarse horizontal lines. Line positions follow the
 * pan and zoom of the view's content container, so the grid moves and scales with the graph. Every
 * vertex is clamped to the visible rectangle. The element takes no pointer events, so input
 * reaches the graph. Its parent must be a GraphView, or repaint throws.
 */
using System;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;
using BGPrivate = BansheeGz.BGDatabase.BGPrivate;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGGraphBackground : ImmediateModeElement
    {
        /// <summary>
        /// Default colors in RGBA. The constructor sets all three instance colors from its
        /// arguments.
        /// </summary>
        private static readonly Color LineColor = new Color(0.0f, 0.0f, 0.0f, 0.18f);
        private static readonly Color ThickLineColor = new Color(0.0f, 0.0f, 0.0f, 0.38f);
        private static readonly Color BackgroundColor = new Color(0.17f, 0.17f, 0.17f, 1f);

        private float _gridSpacing;
        private VisualElement _transformContainer;

        /// <summary>
        /// Every tenth line is drawn thick, and nothing here changes this value.
        /// </summary>
        private int _majorLineFrequency = 10;

        private Color m_LineColor = LineColor;
        private Color m_ThickLineColor = ThickLineColor;
        private Color m_GridBackgroundColor = BackgroundColor;

        private MethodInfo _method;

        public BGGraphBackground(Color lineColor, Color thickLineColor, Color gridBackgroundColor, float spacing)
        {
            m_LineColor = lineColor;
            m_ThickLineColor = thickLineColor;
            m_GridBackgroundColor = gridBackgroundColor;
            _gridSpacing = spacing;

            // HandleUtility's ApplyWireMaterial is looked up by name through BGPrivate. Repaint
            // later invokes it as a static method with no arguments.
            _method = BGPrivate.GetMethod(typeof(HandleUtility), "ApplyWireMaterial");
            // Picking is ignored so pointer events pass to the graph, and the element stretches to
            // fill its parent.
            pickingMode = PickingMode.Ignore;
            this.StretchToParentSize();
        }

        /// <summary>
        /// Pins a point inside rect on both axes and leaves z untouched. Example: (-3, 50) in a
        /// rect spanning x 0..400 becomes (0, 50).
        /// </summary>
        private Vector3 Clamp(Rect rect, Vector3 vector)
        {
            if (vector.x < rect.xMin)
            {
                vector.x = rect.xMin;
            }

            if (vector.x > rect.xMax)
            {
                vector.x = rect.xMax;
            }

            if (vector.y < rect.yMin)
            {
                vector.y = rect.yMin;
            }

            if (vector.y > rect.yMax)
            {
                vector.y = rect.yMax;
            }

            return vector;
        }

        protected override void ImmediateRepaint()
        {
            var view = parent as GraphView;
            if (view == null)
            {
                throw new InvalidOperationException(
                    "Parent of GridBackgroundFillPrerender must be a GraphView but instead is " + parent);
            }

            _transformContainer = view.contentViewContainer;
            // The view's layout is moved to the origin, so drawing happens in the view's local
            // space.
            var localVisibleRect = view.layout;
            localVisibleRect.x = 0;
            localVisibleRect.y = 0;

            // The lengths of the first three matrix columns give the container's scale per axis,
            // and the fourth column gives its translation. The matrix built below applies only
            // that translation, with no rotation.
            var containerScale = new Vector3(_transformContainer.transform.matrix.GetColumn(0).magnitude,
                _transformContainer.transform.matrix.GetColumn(1).magnitude,
                _transformContainer.transform.matrix.GetColumn(2).magnitude);
            var containerPosition = _transformContainer.transform.matrix.GetColumn(3);

            var containerRect = _transformContainer.layout;


            _method.Invoke(null, null);

            // It's important to do this before GL.Begin calls as this may cause control changes and other drawcalls!

            // Draw background
            GL.Begin(GL.QUADS);

            GL.Color(m_GridBackgroundColor);
            GL.Vertex(new Vector3(localVisibleRect.x, localVisibleRect.y));
            GL.Vertex(new Vector3(localVisibleRect.xMax, localVisibleRect.y));
            GL.Vertex(new Vector3(localVisibleRect.xMax, localVisibleRect.yMax));
            GL.Vertex(new Vector3(localVisibleRect.x, localVisibleRect.yMax));
            GL.End();

            // Prepare to draw the fine lines
            var topLeft = new Vector3(localVisibleRect.x, localVisibleRect.y, 0.0f);
            var bottomLeft = new Vector3(localVisibleRect.x, localVisibleRect.height, 0.0f);
            var mat = Matrix4x4.TRS(containerPosition, Quaternion.identity, Vector3.one);
            topLeft = mat.MultiplyPoint(topLeft);
            bottomLeft = mat.MultiplyPoint(bottomLeft);

            topLeft.x += containerRect.x * containerScale.x;
            topLeft.y += containerRect.y * containerScale.y;
            bottomLeft.x += containerRect.x * containerScale.x;
            bottomLeft.y += containerRect.y * containerScale.y;

            var xRem = topLeft.x;
            var yRem = topLeft.y;

            // Moves the start back to one step before the first visible line. Example: spacing 20
            // at scale 0.5 gives a 10 pixel step, and an offset of 37 gives 37 % 10 - 10 = -3, so
            // lines fall at 7, 17, 27 and so on. The last line drawn is the first that reaches the
            // width, clamped to the edge. C# % keeps the sign, so an offset of -37 starts at -17
            // and its first line, at -7, is clamped to the left edge.
            topLeft.x = topLeft.x % (gridSpacing * containerScale.x) - gridSpacing * containerScale.x;
            bottomLeft.x = topLeft.x;
            topLeft.y = localVisibleRect.y;
            bottomLeft.y = localVisibleRect.y + localVisibleRect.height;

            // fine lines
            // note that this loop is this messy as its optimized for maximum performance as it forms the background for all elements within it
            while (topLeft.x < localVisibleRect.width)
            {
                topLeft.x += gridSpacing * containerScale.x;
                bottomLeft.x += gridSpacing * containerScale.x;
                GL.Begin(GL.LINES);
                GL.Color(m_LineColor);
                GL.Vertex(Clamp(localVisibleRect, topLeft));
                GL.Vertex(Clamp(localVisibleRect, bottomLeft));
                GL.End();
            }


            // coarse lines
            var coarseSpacing = gridSpacing * majorLineFrequency;

            // Coarse lines restart from the saved offset xRem with a step ten times larger, and
            // each is drawn before stepping. Example: spacing 20, frequency 10 and scale 0.5 give
            // a 100 pixel step, and offset 37 gives 37 - 100 = -63. Lines then fall at -63
            // (clamped to the left edge), 37, 137 and so on.
            topLeft.x = bottomLeft.x = xRem % (coarseSpacing * containerScale.x) - coarseSpacing * containerScale.x;
            while (topLeft.x < localVisibleRect.width + coarseSpacing)
            {
                GL.Begin(GL.LINES);
                GL.Color(m_ThickLineColor);
                GL.Vertex(Clamp(localVisibleRect, topLeft));
                GL.Vertex(Clamp(localVisibleRect, bottomLeft));
                GL.End();

                topLeft.x += gridSpacing * containerScale.x * majorLineFrequency;
                bottomLeft.x += gridSpacing * containerScale.x * majorLineFrequency;
            }


            // Now the same process again for the horizontal lines
            // Prepare to draw the fine lines
            topLeft = new Vector3(localVisibleRect.x, localVisibleRect.y, 0.0f);
            // Horizontal lines repeat the same scheme along y, and each line spans from the left
            // edge to the visible width.
            var topRight = new Vector3(localVisibleRect.x + localVisibleRect.width, localVisibleRect.y, 0.0f);
            topLeft.x += containerRect.x * containerScale.x;
            topLeft.y += containerRect.y * containerScale.y;
            topRight.x += containerRect.x * containerScale.x;
            topRight.y += containerRect.y * containerScale.y;
            topLeft = mat.MultiplyPoint(topLeft);
            topRight = mat.MultiplyPoint(topRight);

            topLeft.y = topRight.y = topLeft.y % (gridSpacing * containerScale.y) - gridSpacing * containerScale.y;
            topLeft.x = localVisibleRect.x;
            topRight.x = localVisibleRect.width;
            while (topLeft.y < localVisibleRect.height)
            {
                topLeft.y += gridSpacing * containerScale.y;
                topRight.y += gridSpacing * containerScale.y;

                GL.Begin(GL.LINES);
                GL.Color(m_LineColor);
                GL.Vertex(Clamp(localVisibleRect, topLeft));
                GL.Vertex(Clamp(localVisibleRect, topRight));
                GL.End();
            }


            // coarse lines
            coarseSpacing = gridSpacing * majorLineFrequency;

            // yRem was saved during the vertical pass, after translation and container offset, so
            // coarse horizontal lines line up with the fine ones.
            topLeft.y = topRight.y = yRem % (coarseSpacing * containerScale.y) - coarseSpacing * containerScale.y;
            while (topLeft.y < localVisibleRect.height + coarseSpacing)
            {
                GL.Begin(GL.LINES);
                GL.Color(m_ThickLineColor);
                GL.Vertex(Clamp(localVisibleRect, topLeft));
                GL.Vertex(Clamp(localVisibleRect, topRight));
                GL.End();

                topLeft.y += gridSpacing * containerScale.y * majorLineFrequency;
                topRight.y += gridSpacing * containerScale.y * majorLineFrequency;
            }
        }

        /// <summary>
        /// Read-only accessors for the spacing and the major-line frequency used in the drawing
        /// math.
        /// </summary>
        private float gridSpacing => _gridSpacing;
        private int majorLineFrequency => _majorLineFrequency;
    }
}
