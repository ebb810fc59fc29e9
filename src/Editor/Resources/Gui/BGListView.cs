/*
 * Draws a titled list of items in the Unity editor, with a header that can offer add and delete
 * buttons, and tracks one selected item. Gui draws the header, then runs the scroll view around a
 * DefaultView whose action is Data. On every GUI event, Data pulls a fresh list from Provider,
 * draws each row through DataGui and ItemUi, takes the row under a mouse-down as the new
 * selection, and handles the Up and Down arrow keys. When HeightProvider is set, only the rows
 * that fit the visible height are drawn and spacers fill in for the rest.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGListView<T> : BGView
    {
        /// <summary>
        /// Backing delegate for the SelectionChanged event; the Selected setter invokes it only
        /// when the value actually changes.
        /// </summary>
        private Action selectionChanged;
        /// <summary>
        /// Queried on every Data call, so the rows always reflect its latest result; a null or
        /// empty result shows a placeholder label instead.
        /// </summary>
        public Func<List<T>> Provider;

        /// <summary>
        /// When positive, each row label gets this fixed width; zero or less lets the label take
        /// the available layout width.
        /// </summary>
        private int maxWidth;
        /// <summary>
        /// Set to true by the constructor; a changed selection then calls GUIUtility.ExitGUI, which
        /// throws and abandons the rest of the current GUI pass.
        /// </summary>
        public bool ExitGuiOnSelect;

        public Action OnAdd;
        public Action<T> OnDelete;
        public Action<T> OnSelect;
        public Action<T, int> OnSelectAdvanced;

        protected Func<T, string> customNameProvider;
        /// <summary>
        /// When set, turns on row virtualization in DataGui; its result is the visible height in
        /// pixels used to work out how many rows to draw.
        /// </summary>
        public Func<int> HeightProvider;
        public event Action SelectionChanged
        {
            add => selectionChanged += value;
            remove => selectionChanged -= value;
        }

        protected T selected;
        private string name;

        protected readonly BGScrollView scrollView;
        private readonly BGView defaultView;

        public int MaxWidth
        {
            get => maxWidth;
            set => maxWidth = value;
        }

        public Func<T, string> CustomNameProvider
        {
            get => customNameProvider;
            set => customNameProvider = value;
        }

        public string Name
        {
            get => name;
            set => name = value;
        }

        public T Selected
        {
            get => selected;
            set
            {
                // Equals handles nulls, so clearing a non-null selection to default counts as a
                // change, while assigning the same item raises nothing.
                var changed = !Equals(selected, value);
                selected = value;
                if (!changed) return;
                selectionChanged?.Invoke();
                OnSelect?.Invoke(selected);
                // ExitGUI throws, so any GUI code after the assignment in the caller is skipped
                // for this event.
                if (ExitGuiOnSelect) GUIUtility.ExitGUI();
            }
        }

        protected float LabelHeight;

        public BGListView(string name, Func<List<T>> provider)
        {
            ExitGuiOnSelect = true;
            scrollView = new BGScrollView();
            // Computed once so that row clicks and arrow-key navigation know whether to ask each
            // item through CanBeSelected; if T does not implement the interface, every item is
            // selectable.
            this.isBGListViewItemSelectable = typeof(BGListViewItemSelectable).IsAssignableFrom(typeof(T));

            this.name = name;
            Provider = provider;
            // Data is drawn inside the scroll view through this wrapper view, which Gui passes to
            // the scroll view.
            this.defaultView = new DefaultView(Data);
        }

        private void DataGui(List<T> items, bool isMouseDown, Event current, out T selectedItem, out bool selectedItemIsSet)
        {
            selectedItemIsSet = false;
            selectedItem = default(T);

            if (HeightProvider == null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var item = items[i];
                    this.DataGui(isMouseDown, current, ref selectedItem, ref selectedItemIsSet, item, i);
                }
            }
            else
            {
                // The scroll offset is refreshed only on Layout events, so the Layout pass and the
                // events that follow compute the same row range and the controls drawn match those
                // laid out.
                if (BGEditorUtility.EventIsLayout) scrollViewPosition = scrollView.Position;
                // If MinRowHeight were 20, a scroll offset of 45 gives top = 2, and a
                // HeightProvider result of 100 gives 5 rows, so rows 2 to 6 are drawn below 40
                // pixels of space.
                var top = scrollViewPosition.y < BGEditorUtility.MinRowHeight
                    ? 0
                    : (int) Mathf.Floor(scrollViewPosition.y / BGEditorUtility.MinRowHeight);
                var rowsInPage = (int) Mathf.Ceil(HeightProvider() / (float) BGEditorUtility.MinRowHeight);
                var bottom = top + rowsInPage;

                // This spacer replaces the rows scrolled past, so the content keeps its full
                // height and the scrollbar stays in proportion.
                if (top > 0) GUILayout.Space(top * BGEditorUtility.MinRowHeight);
                for (var i = top; i < bottom && i < items.Count; i++)
                {
                    var item = items[i];
                    this.DataGui(isMouseDown, current, ref selectedItem, ref selectedItemIsSet, item, i);
                }


                // This spacer replaces the rows below the visible page, for the same reason as the
                // top spacer.
                if (bottom < items.Count)
                    GUILayout.Space((items.Count - bottom) * BGEditorUtility.MinRowHeight);
            }
        }

        private void DataGui(bool isMouseDown, Event current, ref T selectedItem, ref bool selectedItemIsSet, T item,
            int i)
        {
            // Rows are matched to the selection with Equals, so the item type's own equality
            // decides which row is highlighted.
            var isCurrent = selected != null && IsSelected(selected, item);
            // The selected row gets the selected style; the other rows alternate by index parity,
            // with even indexes using Cell and odd ones Cell2.
            var usedColor = isCurrent ? BGStyle.CellSelected : (i & 1) == 0 ? BGStyle.Cell : BGStyle.Cell2;

            ItemUi(item, usedColor, isCurrent);

            // GetLastRect refers to the last control drawn by ItemUi, so an override must end with
            // the control that represents the row; items whose CanBeSelected returns false are
            // never picked.
            if (isMouseDown && (!isBGListViewItemSelectable || ((BGListViewItemSelectable)item).CanBeSelected(item)) &&
                GUILayoutUtility.GetLastRect().Contains(current.mousePosition))
            {
                selectedItemIsSet = true;
                selectedItem = item;
            }
        }

        private bool IsSelected(T a, T b)
        {
            return Equals(a, b);
        }

        protected virtual void OnDataEnd()
        {
        }


        protected virtual void ItemUi(T item, GUIStyle guiStyle, bool isCurrent)
        {
            // Without a custom name provider, the item must implement BGObjectWithNameI, or the
            // cast throws.
            var itemName = customNameProvider == null ? ((BGObjectWithNameI) item).Name : customNameProvider.Invoke(item);
            if (MaxWidth > 0)
                GUILayout.Label(itemName, guiStyle, GUILayout.Width(MaxWidth), GUILayout.Height(BGEditorUtility.MinRowHeight));
            else 
                GUILayout.Label(itemName, guiStyle, GUILayout.Height(BGEditorUtility.MinRowHeight));    
        }

        /// <summary>
        /// Sets the initial selection directly, without raising any selection callbacks.
        /// </summary>
        public BGListView(string name, Func<List<T>> provider, T selected)
            : this(name, provider)
        {
            this.selected = selected;
        }

        /// <summary>
        /// The header is drawn outside the scroll view, so it stays in place while the rows scroll.
        /// </summary>
        public override void Gui()
        {
            BGEditorUtility.Horizontal(Header);
            AdditionalHeader();

            scrollView.Gui(defaultView, false, false);
        }

        protected virtual void AdditionalHeader()
        {
        }

        protected virtual void CustomHeader()
        {
        }

        /// <summary>
        /// Writes the field directly, so neither SelectionChanged nor OnSelect is raised.
        /// </summary>
        public void ClearSelected()
        {
            selected = default(T);
        }
        
        //used for init listview without events - useful when you want to drive selection
        public void InitSelected(T value)
        {
            selected = value;
        }

        private void Data()
        {
            var list = Provider();
            var current = Event.current;
            if (BGUtil.IsEmpty(list))
            {
                BGEditorUtility.Label(BGStrings.Instance.DF1());
            }
            else
            {
                // Only a MouseDown event can produce a selection; every other event type just
                // draws the rows.
                DataGui(list, current.type == EventType.MouseDown, current, out var itemSelected, out bool selectedItemIsSet);
                OnDataEnd();
                // An item equal to default(T) is ignored, so a null item, or a zero value-type
                // item, cannot be chosen by clicking.
                if (!Equals(itemSelected, default(T))) Selected = itemSelected;
            }


            //arrows
            if (Selected != null && current.type == EventType.KeyDown && GUIUtility.keyboardControl == 0 &&
                list.Count > 1 && !current.control && !current.shift && !current.alt)
                switch (current.keyCode)
                {
                    // Arrow keys act only when a non-null item is selected, no control has
                    // keyboard focus, the list holds more than one item and no modifier key is
                    // held; moving up from the first row wraps to the last.
                    case KeyCode.UpArrow:
                        // If the selected item is no longer in the list, the index is -1, and the
                        // simple case then selects the last item.
                        var indexPrev = list.FindIndex(MatchesSelected);
                        if (!isBGListViewItemSelectable)
                        {
                            //simple case
                            Selected = indexPrev - 1 >= 0 ? list[indexPrev - 1] : list[list.Count - 1];                            
                            break;
                        }

                        // The scan moves backwards from the row above, wraps from 0 to the end,
                        // and stops at the first selectable item or on returning to the start.
                        // With a missing selection (index -1), it runs from the last row down to
                        // 0, ends at -1 without wrapping, and leaves the selection as it was.
                        var startIndex = indexPrev > 0 ? indexPrev - 1 : list.Count - 1;
                        var tmp = startIndex;
                        while (tmp != indexPrev)
                        {
                            if (((BGListViewItemSelectable) list[tmp]).CanBeSelected(list[tmp]))
                                break;
                            tmp--;
                            if (tmp == -1 && indexPrev != -1) tmp = list.Count - 1;
                        }

                        // tmp equals indexPrev only when no other selectable row was found, so the
                        // selection stays unchanged.
                        if (tmp != indexPrev) Selected = list[tmp];

                        break;
                    case KeyCode.DownArrow:
                        // In the simple case, a selected item that is missing from the list (index
                        // -1) leads to the first row being selected.
                        var indexNext = list.FindIndex(MatchesSelectedNext);
                    if (!isBGListViewItemSelectable)
                        {
                            //simple case
                            Selected = indexNext + 1 < list.Count ? list[indexNext + 1] : list[0];                            
                            break;
                        }
                        
                        // This forward scan mirrors the Up case: it wraps from the end to 0, or,
                        // when the selected item is missing, stops at -1 after the last row.
                        var endIndex = indexNext + 1 < list.Count ? indexNext + 1 : 0;
                        while (endIndex != indexNext)
                        {
                            if (((BGListViewItemSelectable) list[endIndex]).CanBeSelected(list[endIndex]))
                                break;
                            endIndex++;
                            if (endIndex == list.Count) endIndex = indexNext == -1 ? -1 : 0;
                        }

                        if (endIndex != indexNext) Selected = list[endIndex];

                        break;
                }
        }

        private bool MatchesSelected(T c)
        {
            return IsSelected(c, Selected);
        }

        private bool MatchesSelectedNext(T c)
        {
            return IsSelected(c, Selected);
        }


        private void Header()
        {
            // Adding clears keyboard focus and ends the GUI pass, so the next pass redraws with
            // the new list from Provider.
            if (OnAdd != null && GUILayout.Button(BGStrings.Instance.F1(), BGStyle.ButtonAdd, BGEditorUtility.OptionsMinRect))
            {
                OnAdd();
                GUIUtility.keyboardControl = 0;
                GUIUtility.ExitGUI();
            }

            GUILayout.Label(name, BGStyle.CellHeader, GUILayout.Height(BGEditorUtility.MinRowHeight));

            if (OnDelete != null && GUILayout.Button(BGStrings.Instance.F1(), BGStyle.ButtonDelete, BGEditorUtility.OptionsMinRect))
            {
                BGEditorUtility.ExitIf(selected == null, BGStrings.Instance.F2());
                OnDelete(selected);
            }

            CustomHeader();
        }
        /// <summary>
        /// Scroll offset cached on Layout events for row virtualization in DataGui.
        /// </summary>
        protected Vector2 scrollViewPosition;
        private readonly bool isBGListViewItemSelectable;

        /// <summary>
        /// Implemented by item types whose rows may be unselectable; CanBeSelected is called with
        /// the item itself as the argument.
        /// </summary>
        public interface BGListViewItemSelectable
        {
            bool CanBeSelected(T t);
        }
    }

    /// <summary>
    /// ListView of items, each of which carries its own view
    /// </summary>
    public class BGListViewWithView : BGListView<BGListViewWithView.ListItemWithView>
    {
        /// <summary>
        /// The lambda captures this List instance, so changes made to it later appear in the view,
        /// but the view cannot be pointed at a different list.
        /// </summary>
        public BGListViewWithView(string name, List<ListItemWithView> items) : base(name, () => items)
        {
        }

        /// <summary>
        /// A row item that pairs a display name with its own view; implementing BGObjectWithNameI
        /// lets the default ItemUi show its Name.
        /// </summary>
        public class ListItemWithView : BGObjectWithNameI
        {
            private readonly BGId id;
            protected readonly string name;
            protected readonly BGView view;
            public ListItemWithView(string name, BGView view)
            {
                this.name = name;
                this.view = view;
                // Each item gets a new id when it is constructed.
                this.id = BGId.NewId;
            }
            public BGId Id => id;
            public string Name => name;
            public BGView View => view;
            
        }
    }
}
