/*
 * Compact variant of the tabbed view that draws the tabs as a row of buttons, with an underline
 * texture under each button and under the trailing space, followed by a strip under the whole row.
 * While drawing, the row records the left edge of the first button and, on repaint, the right edge
 * of the trailing space; the strip is then sized from these two values. The selection change is
 * handled after the row, using the same resets and event as the base. View wraps the selected view
 * in a styled vertical area that either expands or has a 40-pixel minimum height.
 */
using System;
using BansheeGz.BGDatabase.Editor;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Tab view like in Blizzard's or steam's - but look is far from what you see in these softs
    /// </summary>
    public class BGTabbedViewCompact : BGTabbedView
    {
        /// <summary>
        /// Cached 1x1 textures, filled in lazily through the ref passed to Texture1X1.
        /// </summary>
        private static Texture2D tabActiveTexture, tabActiveTextureDark;

        /// <summary>
        /// Should we expand height?
        /// </summary>
        private bool expandHeight = false;

        /// <summary>
        /// Call back
        /// </summary>
        public Action OnAfterToolbarDraw;

        [CanBeNull]
        private static Texture2D TabActiveTexture
            => BGEditorUtility.Texture1X1(ref tabActiveTexture, () => new Color32(0x59, 0xBA, 0xD1, 0xFF));

        [CanBeNull]
        private static Texture2D TabActiveTextureDark
            => BGEditorUtility.Texture1X1(ref tabActiveTextureDark, () => new Color32(0x35, 0x35, 0x35, 0xFF));

        /// <summary>
        /// Expand height? or make it static?
        /// </summary>
        public bool ExpandHeight
        {
            get => expandHeight;
            set => expandHeight = value;
        }

        public BGTabbedViewCompact(string[] options, BGView[] views) : base(options, views)
        {
        }

        /// <summary>
        /// Draw toolbar
        /// </summary>
        public override void Toolbar()
        {
            // Taken before the buttons are drawn, so a click inside the row can be detected by
            // comparing afterwards.
            var selectedTab = SelectedTab;
            // x and maxX are set inside Layout and read afterwards to place the strip below the
            // row.
            var x = 0f;
            var maxX = 0f;

            void Layout()
            {
                var enabled = GUI.enabled;
                // GUI.enabled is forced on so the tabs stay clickable inside a disabled area, then
                // restored at the end of Layout.
                if (!enabled) GUI.enabled = true;
                
                var height = 0f;
                for (var i = 0; i < Options.Length; i++)
                {
                    if (GUILayout.Button(Options[i], selectedTab == i ? BGStyle.TabCompactActive : BGStyle.TabCompact,
                        GUILayout.Height(19)))
                        SelectedTab = i;

                    // The button's height is kept so the underlines and the tail match it.
                    var rect = GUILayoutUtility.GetLastRect();
                    height = rect.height;
                    if (i == 0) x = rect.x;

                    GUILayout.Space(1);

                    //draw underline
                    var lastRect = GUILayoutUtility.GetLastRect();
                    // Underlines are drawn only on repaint events, at the height of the button.
                    if (BGEditorUtility.EventIsRepaint)
                        GUI.DrawTextureWithTexCoords(new Rect(lastRect) {height = height},
                            BGBinaryResources.BGTabCompactUnderline.Texture, new Rect(0, 0, 1, 1));
                }

                // The flexible space fills the rest of the row; on repaint its right edge becomes
                // maxX.
                GUILayout.FlexibleSpace();

                //tail
                if (BGEditorUtility.EventIsRepaint)
                {
                    var rect = GUILayoutUtility.GetLastRect();
                    maxX = rect.xMax;
                    GUI.DrawTextureWithTexCoords(new Rect(rect) {height = height},
                        BGBinaryResources.BGTabCompactUnderline.Texture, new Rect(0, 0, 1, 1));
                }

                // The callback runs inside the horizontal row, after the tail, while GUI.enabled
                // is still forced on.
                OnAfterToolbarDraw?.Invoke();
                
                if (!enabled) GUI.enabled = false;
            }

            BGEditorUtility.Horizontal(Layout);

            // The selection is handled once, after the whole row has been drawn.
            if (selectedTab != SelectedTab)
            {
                //new tab selection
                GUIUtility.hotControl = 0;
                GUIUtility.keyboardControl = 0;
                Views[SelectedTab].Reset();
                FireSelectedChanged();
            }

            // The 3-pixel space gives the layout rect that the strip below is drawn into.
            GUILayout.Space(3);

            if (BGEditorUtility.EventIsRepaint)
            {
                var rect = GUILayoutUtility.GetLastRect();
                // Example: first tab at x = 4 and tail ending at 400 gives a strip 396 wide.
                rect = new Rect(rect) {x = x, width = maxX - x};
                // The texture is chosen by whether BGStyle.GuiSkin is at its default value.
                GUI.DrawTextureWithTexCoords(rect,
                    BGStyle.GuiSkin == default ? TabActiveTexture : TabActiveTextureDark, new Rect(0, 0, 1, 1));
            }
        }

        /// <summary>
        /// Draw a tab
        /// </summary>
        public override void View()
        {
            // ExpandHeight decides between filling the available height and a minimum height of
            // 40.
            BGEditorUtility.Vertical(BGStyle.TabCompactBack, DrawSelectedView, ExpandHeight ? GUILayout.ExpandHeight(true) : GUILayout.MinHeight(40));
        }

        private void DrawSelectedView()
        {
            Views[SelectedTab].Gui();
        }
    }
}
