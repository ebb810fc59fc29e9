/*
 * Wraps Unity's GUILayout scroll view with a custom scrollbar skin and a stored scroll position.
 * Gui begins the scroll area with Skin swapped into GUI.skin, runs the caller's drawing code and
 * ends the area. The position is kept between GUI passes, and OnChange fires when the user scrolls
 * or when Position is assigned. DefaultScrollView packages one such scroll view and a drawing
 * action as a BGView.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGScrollView
    {
        /// <summary>
        /// Shared by all instances and built lazily by the Skin property.
        /// </summary>
        private static GUISkin skin;
        private Vector2 position;



        #region Events

        private Action onChange;

        public event Action OnChange
        {
            add => onChange += value;
            remove => onChange -= value;
        }

        #endregion

        private static GUISkin Skin
        {
            get
            {
                // The styles are rebuilt whenever the horizontal scrollbar background is null, and
                // the skin object is reused if it still exists.
                if (skin != null && skin.horizontalScrollbar.normal.background != null) return skin;
                if (skin == null) skin = ScriptableObject.CreateInstance<GUISkin>();
                skin.horizontalScrollbar = new GUIStyle {fixedHeight = 15, border = new RectOffset(4, 4, 4, 4), margin = new RectOffset(4, 4, 1, 4), normal = {background = BGBinaryResources.BGHScrollBack.Texture}};
                skin.horizontalScrollbarThumb = new GUIStyle {fixedHeight = 13, border = new RectOffset(6, 6, 6, 6), padding = new RectOffset(6, 6, 0, 0), overflow = new RectOffset(0, 0, -1, 1), normal = {background = BGBinaryResources.BGHScrollThumb.Texture}};
                skin.horizontalScrollbarLeftButton = new GUIStyle {fixedWidth = 15, normal = {background = BGBinaryResources.BGHScrollLeft.Texture}};
                skin.horizontalScrollbarRightButton = new GUIStyle {fixedWidth = 15, normal = {background = BGBinaryResources.BGHScrollRight.Texture}};
                skin.verticalScrollbar = new GUIStyle {fixedWidth = 15, border = new RectOffset(0, 0, 9, 9), margin = new RectOffset(1, 4, 4, 4), padding = new RectOffset(0, 0, 1, 1), normal = {background = BGBinaryResources.BGVScrollBack.Texture}};
                skin.verticalScrollbarThumb = new GUIStyle {fixedWidth = 15, border = new RectOffset(6, 6, 6, 6), padding = new RectOffset(0, 0, 6, 6), overflow = new RectOffset(-1, -1, 0, 0), normal = {background = BGBinaryResources.BGVScrollThumb.Texture}};
                skin.verticalScrollbarUpButton = new GUIStyle {fixedHeight = 15, normal = {background = BGBinaryResources.BGVScrollTop.Texture}};
                skin.verticalScrollbarDownButton = new GUIStyle {fixedHeight = 15, normal = {background = BGBinaryResources.BGVScrollBottom.Texture}};
                return skin;
            }
        }


        public Vector2 Position
        {
            get => position;
            set
            {
                // Assigning Position raises OnChange; SetPositionNoEvents moves the view without
                // notifying.
                position = value;
                onPositionChanged();
            }
        }

        public void SetPositionNoEvents(Vector2 value)
        {
            position = value;
        }
        
        public void Gui(BGView view, bool alwaysShowHorizontal = true, bool alwaysShowVertical = true)
        {
            Gui(view.Gui, alwaysShowHorizontal, alwaysShowVertical);
        }

        /// <param name="action">GUI drawing action</param>
        /// <param name="alwaysShowHorizontal">value, passed to unity method GUILayut.BeginScrollView</param>
        /// <param name="alwaysShowVertical">value, passed to unity method GUILayut.BeginScrollView</param>
        public void Gui(Action action, bool alwaysShowHorizontal = true, bool alwaysShowVertical = true, params GUILayoutOption[] options)
        {            
            // The skin is swapped only while the scroll view begins, so the caller's drawing code
            // runs under the normal GUI.skin.
            BeginScroll(alwaysShowHorizontal, alwaysShowVertical, options);
            action();
            GUILayout.EndScrollView();
        }

        private void BeginScroll(bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options)
        {
            BeginScroll(alwaysShowHorizontal, alwaysShowVertical, ref position, onPositionChanged, options);
        }        
        
        public static void BeginScroll(bool alwaysShowHorizontal, bool alwaysShowVertical, ref Vector2 position, Action OnChange, params GUILayoutOption[] options)
        {
            
            // BeginScrollView reads the scrollbar styles from GUI.skin, so the custom skin must be
            // set during this call; the finally block restores the previous skin even if the call
            // throws.
            var backup = GUI.skin;
            try
            {
                GUI.skin = Skin;
                var newPosition = GUILayout.BeginScrollView(position, alwaysShowHorizontal, alwaysShowVertical, options);
                // OnChange fires only when this call actually moved the position; without a
                // callback, the new position is simply stored.
                if (OnChange != null && newPosition!=position)
                {
                    position = newPosition;
                    OnChange();
                }
                else position = newPosition;
            }
            finally
            {
                GUI.skin = backup;
            }
        }        
        
        /// <summary>
        /// Closes an area opened by the static BeginScroll; together the pair lets callers draw
        /// between them without passing a delegate.
        /// </summary>
        public static void EndScroll()
        {            
                GUILayout.EndScrollView();
        }

        private void onPositionChanged()
        {
            onChange?.Invoke();
        }
        
        /// <summary>
        /// A self-contained view that owns its own BGScrollView, so its scroll position lasts as
        /// long as the view instance.
        /// </summary>
        public class DefaultScrollView: BGView
        {
            private readonly Action action;
            private readonly bool alwaysShowHorizontal;
            private readonly bool alwaysShowVertical;

            public Vector2 Position => scrollView.Position;

            private readonly BGScrollView scrollView = new BGScrollView();
            
            public DefaultScrollView(Action onGui,  bool alwaysShowHorizontal = true, bool alwaysShowVertical = true)
            {
                this.action = onGui;
                this.alwaysShowHorizontal = alwaysShowHorizontal;
                this.alwaysShowVertical = alwaysShowVertical;
            }
            
            public override void Gui()
            {
                    scrollView.Gui(action, alwaysShowHorizontal, alwaysShowVertical);
            }
        }
    }
}
