/*
 * Tabbed view that keeps three parallel arrays: the tab labels currently shown, their undecorated
 * originals, and one view per tab, plus the selected index. Gui draws the toolbar, then only the
 * selected view; a selection change clears hot and keyboard control, resets the newly chosen view
 * and raises OnChange. Decorating a tab swaps its shown label for a content with an image, while
 * the original label is kept so it can be restored by reference. Add and Remove rebuild all three
 * arrays together, so index i in each still refers to the same tab.
 */
using System;
using BansheeGz.BGDatabase.Editor;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// View containing tabs
    /// </summary>
    public class BGTabbedView : BGView
    {
        /// <summary>
        /// Current and original values of content options
        /// </summary>
        private GUIContent[] options;
        /// <summary>
        /// A slot holding the same instance as the matching options slot means that tab is
        /// undecorated.
        /// </summary>
        private GUIContent[] Options_old;

        /// <summary>
        /// Views per tab
        /// </summary>
        private BGView[] views;

        /// <summary>
        /// Currently visible tab
        /// </summary>
        private int selectedTabIndex;

        /// <summary>
        /// Fires when you select other tab
        /// </summary>
        public event Action OnChange;
        public GUIContent[] Options => options;

        private GUIContent[] OptionsOld => Options_old;

        /// <summary>
        /// Currently visible tab
        /// </summary>
        public int SelectedTab
        {
            get => selectedTabIndex;
            set => selectedTabIndex = value;
        }

        /// <summary>
        /// Views per tab
        /// </summary>
        public BGView[] Views => views;

        /// <summary>
        /// Create new tabbed view with given options
        /// </summary>
        public BGTabbedView(string[] options, BGView[] views)
        {
            // Each label needs exactly one view; mismatched lengths throw before any state is
            // built.
            if (views.Length != options.Length)
                throw new BGException(Tags.ErrorValuesLengthMustBeTheSame);

            this.options = new GUIContent[options.Length];
            Options_old = new GUIContent[options.Length];
            for (var i = 0; i < options.Length; i++)
            {
                // One instance goes into both label arrays, which is what the reference comparison
                // in ClearDecoration relies on.
                var content = new GUIContent(options[i]);
                this.options[i] = content;
                Options_old[i] = content;
            }

            this.views = views;
        }

        /// <summary>
        /// How much tabs
        /// </summary>
        public int Count => options?.Length ?? 0;
        
        /// <summary>
        /// Draw toolbar and a tab
        /// </summary>
        public override void Gui()
        {
            Toolbar();
            View();
        }

        /// <summary>
        /// Draw toolbar
        /// </summary>
        public virtual void Toolbar()
        {
            var oldTab = selectedTabIndex;
            // GUILayout.Toolbar returns the clicked index, or the index it was given when nothing
            // was clicked.
            selectedTabIndex = GUILayout.Toolbar(selectedTabIndex, options, BGStyle.Tab);
            if (oldTab == selectedTabIndex) return;

            //new tab selection
            GUIUtility.hotControl = 0;
            // Hot and keyboard control are cleared along with the tab switch, so a control that
            // was active in the old tab does not stay active.
            GUIUtility.keyboardControl = 0;
            // The finally block raises OnChange even when Reset throws, for example through an
            // ExitGUIException.
            try
            {
                views[selectedTabIndex].Reset();
            }
            finally
            {
                FireSelectedChanged();
            }
        }

        /// <summary> Tab selection changed event </summary>
        protected void FireSelectedChanged()
        {
            OnChange?.Invoke();
        }

        /// <summary>
        /// Draw active view
        /// </summary>
        public virtual void View()
        {
            // Only the selected view receives GUI calls; the other tabs' views are not drawn.
            var view = views[selectedTabIndex];
            view.Gui();
        }

        /// <summary>
        /// Dispose everything
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Disposes every tab's view after the base cleanup.
            if (views == null) return;
            foreach (var view in views) view.Dispose();
        }

        private void ClearDecoration(int index)
        {
            // Same reference means the tab is already showing its original label.
            if (ReferenceEquals(options[index], Options_old[index])) return;

            //it's different
            options[index] = Options_old[index];
        }

        /// <summary>
        /// Set given decoration
        /// </summary>
        public void DecorateTab(bool condition, int index, ref GUIContent decorationContent, Texture image = null)
        {
            // A false condition removes any decoration instead of applying one.
            if (!condition)
            {
                ClearDecoration(index);
                return;
            }

            //error now, apply new one
            if (decorationContent == null || decorationContent.image == null)
            {
                // The new content is written back through the ref, so the caller can keep it and
                // pass it in again. Example: the first call with a null decoration creates one;
                // later calls get it back with an image set and reuse it without allocating.
                decorationContent = new GUIContent(Options_old[index].text, image);
                options[index] = decorationContent;
            }
            else //decoration is already good
            {
                //it's different, set it
                if (!ReferenceEquals(options[index], decorationContent))
                {
                    // Assigned only when the slot holds another instance, so repeated calls with
                    // the same content change nothing.
                    options[index] = decorationContent;
                }
            }
        }

        /// <summary>
        /// Removes all decoration
        /// </summary>
        public void ClearDecorations()
        {
            for (var i = 0; i < options.Length; i++) ClearDecoration(i);
        }

        /// <summary>
        /// Add tab dynamically
        /// </summary>
        public void Add(string option, BGView view)
        {
            // Each array grows by one and the new tab is added at the end, with one label instance
            // shared by both label arrays just as the constructor does.
            var optionsNew = new GUIContent[options.Length + 1];
            var optionsOldNew = new GUIContent[Options_old.Length + 1];
            var viewsNew = new BGView[views.Length + 1];
            Array.Copy(options, optionsNew, options.Length);
            Array.Copy(Options_old, optionsOldNew, Options_old.Length);
            Array.Copy(views, viewsNew, views.Length);

            var content = new GUIContent(option);
            optionsNew[optionsNew.Length - 1] = content;
            optionsOldNew[optionsOldNew.Length - 1] = content;
            viewsNew[viewsNew.Length - 1] = view;

            options = optionsNew;
            Options_old = optionsOldNew;
            views = viewsNew;
        }

        /// <summary>
        /// Remove tab dynamically
        /// </summary>
        public void Remove(int index)
        {
            // Valid indices run from 0 to Length - 1; the message is formatted with the bad index
            // and the last valid one.
            if (index < 0 || index >= options.Length)
                throw new Exception(string.Format(Tags.ErrorTabsTabDoesntExist, index, options.Length - 1));

            var optionsNew = new GUIContent[options.Length - 1];
            var optionsOldNew = new GUIContent[Options_old.Length - 1];
            var viewsNew = new BGView[views.Length - 1];
            // Copies the tabs in front of the removed one; with index 0 there are none.
            if (index != 0)
            {
                Array.Copy(options, optionsNew, index);
                Array.Copy(Options_old, optionsOldNew, index);
                Array.Copy(views, viewsNew, index);
            }

            // Shifts the tabs after the removed one down by one. Example: with 5 tabs, removing
            // index 2 copies 0..1, then length = 5 - 1 - 2 = 2 copies 3..4 into 2..3.
            if (index < options.Length - 1)
            {
                var length = options.Length - 1 - index;
                Array.Copy(options, index + 1, optionsNew, index, length);
                Array.Copy(Options_old, index + 1, optionsOldNew, index, length);
                Array.Copy(views, index + 1, viewsNew, index, length);
            }

            options = optionsNew;
            Options_old = optionsOldNew;
            views = viewsNew;
            // Clamps a selection that now points past the end, e.g. selected 4 with 4 tabs left
            // becomes 3; when the last tab is removed the index stays as it was.
            if (selectedTabIndex >= views.Length && views.Length > 0) selectedTabIndex = views.Length - 1;
        }
    }
}
