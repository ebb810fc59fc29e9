using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Allows proper using of inspectors
    /// </summary>
    public static class BGUsingEditor
    {
        /// <summary>
        /// Makes inspector controls(fields) with the "label" a bit wider
        /// </summary>
        /// <example>
        /// Typical use:
        /// <code>
        ///     using (BGUsingEditor.LabelWidth (200))
        ///     {
        ///         EditorGUI.TextField ...
        ///     }
        /// </code>
        /// In the example above we are making all inspector controls 200 point in width
        /// </example>
        public static IDisposable LabelWidth(int width)
        {
            return new LabelWidthScope(width);
        }

        /// <summary>
        /// Saves labelWidth and restores it on Dispose. Only the first Dispose restores; later
        /// calls do nothing.
        /// </summary>
        private struct LabelWidthScope : IDisposable
        {
            private readonly float labelWidth;
            private bool requiredDispose;

            internal LabelWidthScope(int width)
            {
                labelWidth = EditorGUIUtility.labelWidth;
                EditorGUIUtility.labelWidth = width;
                requiredDispose = false;
            }

            public void Dispose()
            {
                if (requiredDispose) return;
                requiredDispose = true;

                EditorGUIUtility.labelWidth = labelWidth;
            }
        }

        /// <summary>
        /// Makes all GUI controls inactive in the Editor inspectors within scope.
        /// </summary>
        /// <param name="condition">Set to false if you don't want to disable controls right now. Used to simplify code that conditionally disables controls</param>
        /// <returns></returns>
        /// <example>
        /// Typical use:
        /// <code>
        ///     using (BGUsingEditor.DisableGUI(true))
        ///     {
        ///          EditorGUI.TextField ...
        ///     }
        /// </code>
        /// In the example above all inspector controls will be disabled
        /// </example>
        public static IDisposable DisableGUI(bool condition = true)
        {
            return new GuiEnabledScope(condition);
        }

        private struct GuiEnabledScope : IDisposable
        {
            private readonly bool enabled;
            private bool requiredDispose;

            /// <summary>
            /// With a false condition nothing is changed and Dispose does nothing. Enabled is
            /// assigned only because a struct constructor must set every field.
            /// </summary>
            internal GuiEnabledScope(bool condition)
            {
                requiredDispose = condition;
                if (condition)
                {
                    // The previous GUI.enabled is restored, not true, so a nested scope inside a
                    // disabled area leaves it disabled.
                    enabled = GUI.enabled;
                    GUI.enabled = false;
                }
                else
                {
                    enabled = true;
                }
            }

            public void Dispose()
            {
                if (!requiredDispose) return;
                requiredDispose = false;

                GUI.enabled = enabled;
            }
        }

        /// <summary>
        /// Allows to swap GUI color withing the scope
        /// </summary>
        /// <example>
        /// <code>
        /// var black = Color.black;
        /// using (BGUsingEditor.SwapColor(black))
        /// {
        ///     EditorGUI.textField...
        /// }
        /// </code>
        /// </example>
        public static IDisposable SwapColor(Color color)
        {
            return new GuiColorScope(color);
        }

        /// <summary>
        /// Restores the previous GUI.color on the first Dispose only; later calls do nothing.
        /// </summary>
        private struct GuiColorScope : IDisposable
        {
            private readonly Color color;

            private bool requiredDispose;

            internal GuiColorScope(Color color)
            {
                this.color = GUI.color;
                GUI.color = color;
                requiredDispose = false;
            }

            public void Dispose()
            {
                if (requiredDispose) return;
                requiredDispose = true;

                GUI.color = color;
            }
        }


    }
}
