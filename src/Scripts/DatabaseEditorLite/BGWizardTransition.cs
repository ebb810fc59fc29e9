/*
 * Animates a horizontal slide between two wizard pages over a fixed span of editor time. It draws
 * both page callbacks side by side, each at the provided width, inside a scroll view with the GUI
 * disabled. It scrolls from the left page to the right, or the reverse when going back. The
 * constructor records the start time and requests a repaint, and Ended tells the caller when
 * Elapsed exceeds Time.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGWizardTransition
    {
        /// <summary>
        /// Transition length in seconds of editor time.
        /// </summary>
        private const double Time = 0.4;
        private readonly Action _left;
        private readonly Action _right;
        private readonly Func<float> _widthProvider;
        private readonly bool _back;
        private readonly double _started;
        private readonly EditorWindow _window;
        
        public BGWizardTransition(Action left, Action right, bool back, Func<float> widthProvider, EditorWindow window)
        {
            _left = left;
            _right = right;
            _back = back;
            _widthProvider = widthProvider;
            _window = window;
            
            _started = EditorApplication.timeSinceStartup;
            _window.Repaint();
        }

        public double Elapsed => EditorApplication.timeSinceStartup - _started;

        public bool Ended => Elapsed>Time;

        /// <summary>
        /// Progress runs from 0 to 1 over Time and moves the scroll offset across one page width.
        /// With width 300 at 0.1 s, progress 0.25 gives scrollX 75, or 225 when going back, so a
        /// back transition slides from the right page to the left.
        /// </summary>
        public void Gui()
        {
            var width = _widthProvider();
            var progress = Mathf.Clamp01((float) ((EditorApplication.timeSinceStartup - _started) / Time));
            var scrollX = width * progress;
            if (_back) scrollX = width - scrollX;

            EditorGUILayout.BeginScrollView(new Vector2(scrollX, 0), GUIStyle.none, GUIStyle.none);
            // Both pages are drawn disabled so nothing can be clicked mid-slide.
            using (BGUsingEditor.DisableGUI(true))
                BGEditorUtility.Horizontal(() =>
                {
                    BGEditorUtility.Vertical(_left, GUILayout.Width(width));
                    BGEditorUtility.Vertical(_right, GUILayout.Width(width));
                });

            EditorGUILayout.EndScrollView();
            // Repainting on every call keeps the animation advancing without input events.
            _window.Repaint();
        }

        public Action OnFinished;
    }
}
