using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Helper class to manage toggle buttons.
    /// </summary>
    public class BGButtonGroup
    {
        readonly GUIContent[] options;
        /// <summary>
        /// Indexed per option, so it needs at least as many entries as options.
        /// </summary>
        readonly int[] sizes;

        /// <summary>
        /// Not range-checked; a value outside 0..options.Length-1 leaves no button highlighted.
        /// </summary>
        private int currentOption;

        GUIStyle Left;
        GUIStyle Right;
        GUIStyle Mid;

        /// <summary>
        /// Gets an index of the selected element.
        /// </summary>
        public int Current
        {
            get => currentOption;
            set => currentOption = value ;
        }
        
        private            Action          stateChanged;
        public Action StateChanged
        {
            // Write-only; replaces the callback passed to the constructor.
            set => stateChanged = value ;
        }

        private readonly GUIContent label;
        private readonly int        labelWidth;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="options">Buttons labels.</param>
        /// <param name="sizes">Buttons sizes.</param>
        /// <param name="stateChanged">Called when button selection changes.</param>
        public BGButtonGroup(GUIContent[] options, int[] sizes, Action stateChanged)
        {
            this.options     = options;
            this.sizes       = sizes;
            this.stateChanged = stateChanged;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="options">Buttons labels.</param>
        /// <param name="label">Optional group label. Positioned to the left off all buttons</param>
        /// <param name="sizes">Buttons sizes.</param>
        /// <param name="stateChanged">Called when button selection changes.</param>
        /// <param name="labelWidth">Width of the label - if any.</param>
        public BGButtonGroup(GUIContent label, int labelWidth, GUIContent[] options, int[] sizes, Action stateChanged = null):this(options, sizes, stateChanged)
        {
            this.label = label;
            this.labelWidth = labelWidth;
        }

        /// <summary>
        /// The selected-button styles are built on first use and cached per group.
        /// </summary>
        private GUIStyle LeftStyle() => ButtonStyle(ref Left, BGStyle.Editor_miniButtonLeft);

        private GUIStyle RightStyle() => ButtonStyle(ref Right, BGStyle.Editor_miniButtonRight);
        private GUIStyle MidStyle()   => ButtonStyle(ref Mid, BGStyle.Editor_miniButtonMid);

        private static GUIStyle ButtonStyle(ref GUIStyle result, GUIStyle ifNull)
        {
            // A cached style is reused only while its background texture still exists; otherwise
            // it is rebuilt.
            if (result != null && result.normal.background != null) return result;

            // The selected button copies the base style but draws its normal state with the active
            // colors, so it looks pressed.
            result = new GUIStyle(ifNull) {normal = {textColor = ifNull.active.textColor, background = ifNull.active.background}};
            return result;
        }

        /// <summary>
        /// Reset GUI styles. Used to handle Unity error.
        /// </summary>
        public void ResetStyles()
        {
            Left  = null;
            Right = null;
            Mid   = null;
        }

        /// <summary>
        /// Main gui method.
        /// </summary>
        public void Gui(int currentOption = -1)
        {
            // A negative argument, the default -1, keeps the current selection.
            if (currentOption >= 0) this.currentOption = currentOption;
            BGEditorUtility.Horizontal(RenderGui);
        }

        private void RenderGui()
        {
            if (label != null) BGEditorUtility.Label(label, GUILayout.Width(labelWidth));
            // With a single option, index 0 is both first and last and gets the left style.
            var lastButtonIndex = options.Length - 1;
            for (var i = 0; i < options.Length; i++)
            {
                var option = options[i];
                GUIStyle style;
                if (i == 0) style     = currentOption == i ? LeftStyle() : BGStyle.Editor_miniButtonLeft; //left button
                else if (i == lastButtonIndex) style = currentOption == i ? RightStyle() : BGStyle.Editor_miniButtonRight; //last button
                else style                           = currentOption == i ? MidStyle() : BGStyle.Editor_miniButtonMid; //middle button

                // A null or short sizes array fails here.
                if (GUILayout.Button(option, style, GUILayout.Width(sizes[i])))
                {
                    currentOption = i;

                    BGEditorUtility.ResetHotControl();

                    // Fires only on a click, not when Current is set or an option is passed to
                    // Gui.
                    stateChanged?.Invoke();
                }
            }
        }
    }
}
