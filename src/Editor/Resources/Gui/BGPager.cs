/*
 * Splits a list into pages for editor display and draws the paging bar. The bar holds back and
 * forward arrows, a "from–to of total" readout, a page-size popup, and an optional Go popup that
 * jumps to the page holding a given item index. Callers pass the full list through Filter, which
 * records totalSize and returns a reused list holding the current page; Gui then uses that
 * totalSize to clamp the page and render the controls. Page size is read and written through
 * SizeGetter and SizeSetter, and page changes made through Page or Sync are reported by the
 * StateChanged event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    
    public class BGPager<T> : BGView
    {
        /// <summary>
        /// Used when no SizeGetter is set, or when it returns zero or a negative size.
        /// </summary>
        private const int DefaultPageSize = 30;
        private Action pageChangedCommand;
        private readonly GUIContent EmptyContent;

        
        #region Page Size

        //called on our side to get page size
        public Func<int> SizeGetter;

        //called on our side to set page size
        public Action<int> SizeSetter;

        #endregion

        #region Vars

        /// <summary>
        /// Reused across Filter calls: the list Filter returns is cleared and refilled on the next
        /// call, so it holds only the latest page.
        /// </summary>
        private readonly List<T> pageData;
        private int totalSize;
        private int page;
        /// <summary>
        /// Optional source of the current total; Gui uses it to shrink a stale totalSize before
        /// drawing.
        /// </summary>
        private Func<int> totalProvider;

        /// <summary>
        /// If true don't show 'Go' button
        /// </summary>
        public bool DisableGoButton;
        
        #endregion

        #region Event

        public event Action StateChanged
        {
            add => pageChangedCommand += value;
            remove => pageChangedCommand -= value;
        }
        #endregion

        #region Properties

        public int PageSize
        {
            get
            {
                if (SizeGetter == null) return DefaultPageSize;
                var pageSize = SizeGetter();
                return pageSize <= 0 ? DefaultPageSize : pageSize;
            }
            // Without a SizeSetter the assigned value is dropped, and the getter keeps returning
            // the earlier size.
            set => SizeSetter?.Invoke(value);
        }

        public int Page
        {
            get => page;
            set
            {
                // StateChanged is raised on every assignment, even an unchanged one; Filter writes
                // the field directly and raises nothing.
                page = value;
                pageChanged();
            }
        }

        #endregion

        #region Method

        public BGPager(Func<int> totalProvider = null, BGPager<T> source=null)
        {
            this.pageData = new List<T>();
            this.totalProvider = totalProvider;
            EmptyContent = new GUIContent(BGStrings.Instance.pager_1(), BGStrings.Instance.Pager2());
            
            //if source, try to get the same page 
            if (source != null && totalProvider != null && totalProvider() > PageSize * source.page) this.page = source.page;
        }

        public override void Gui()
        {
            // This only shrinks totalSize; growth is picked up by the next Filter call.
            if (totalProvider != null && totalSize > totalProvider()) totalSize = totalProvider();
            var totalPages = (int) Mathf.Ceil((float) totalSize / (float) PageSize);
            // With 65 items at a page size of 30 there are 3 pages, so a Page of 5 is reset to 2,
            // which raises StateChanged.
            if (Page + 1 > totalPages && totalPages > 0) Page = totalPages-1;
            BGEditorUtility.Horizontal(() =>
            {
                var color = GUI.color;

                //left arrow

                if (Page <= 0) GUI.color = new Color(color.r, color.g, color.b, 0.3f);

                // On the first page the arrow is dimmed to 30% alpha but can still be clicked; the
                // click then only clears focus.
                if (GUILayout.Button(BGStrings.Instance.Arrow(GUI.skin.GetStyle(BGStyle.DatabaseLeftArrow)), BGStyle.DatabaseLeftArrow))
                {
                    if (Page > 0) Page--;
                    GUI.FocusControl(null);
                }

                // Restores the colour saved before dimming, so the alpha does not carry over to
                // later controls.
                if (Page <= 0) GUI.color = color;

                //data
                GUILayout.Label(BGStrings.Instance.pager3());
                // The readout uses 1-based item numbers: with 65 items at a page size of 30, page
                // 1 shows 31 to 60 of 65, page 2 shows 61 to 65, and an empty list shows 0 to 0 of
                // 0.
                GUILayout.TextField((totalSize > 0 ? Page * PageSize + 1 : 0) + BGStrings.Instance._db_to_() +
                                    ((Page + 1) * PageSize > totalSize ? totalSize : (Page + 1) * PageSize) +
                                    BGStrings.Instance._of_() + totalSize, BGStyle.Editor_TextFieldLikeLabel);

                //right arrow
                var isLast = Page >= totalPages - 1;
                // On the last page, or when there are no pages (totalPages 0 makes isLast true),
                // the right arrow is dimmed and clicks do nothing.
                if (isLast) GUI.color = new Color(color.r, color.g, color.b, 0.3f);

                if (GUILayout.Button(BGStrings.Instance.Arrow(GUI.skin.GetStyle(BGStyle.DatabaseRightArrow)), BGStyle.DatabaseRightArrow))
                {
                    if (!isLast) Page++;
                    GUI.FocusControl(null);
                }

                if (isLast) GUI.color = color;

                GUILayout.Space(15);

                {
                    //per page
                    GUILayout.Label(BGStrings.Instance.Pager4());

                    // A local copy updated by the popup callback; only a returned selection is
                    // written back through PageSize.
                    var pageSize = PageSize;
                    var select = BGPopup<int, BGItemAny<int>>.DrowSelectPopup(BGRepoSettings.bgPageSizes(),
                        args => pageSize = args, () => BGRepoSettings.bgPageSizes().First(i => i == pageSize),
                        list => list.IndexOf(pageSize));
                    if (select != null) PageSize = select.Value;

                    // The gap after the popup shrinks from 25 to 10 pixels once the page size has
                    // five or more digits.
                    GUILayout.Space(pageSize > 9999 ? 10 : 25);
                
                    if (!DisableGoButton)
                    {
                        // The popup's GUI lambda captures combo, so the entered number persists
                        // across that popup's GUI passes.
                        var combo = 0;
                        if (GUILayout.Button(new GUIContent(BGStrings.Instance.Go_t(), BGStrings.Instance.Go2()), BGStyle.EditorMiniButton,
                            GUILayout.ExpandWidth(false)))
                        {
                            BGPopup.Popup(null, 164, 300, popup1 =>
                            {
                                combo = EditorGUILayout.IntField(BGStrings.Instance.v2g() + (totalSize - 1) + BGStrings.Instance.Ik(), combo,
                                    BGStyle.Editor_textField);


                                BGEditorUtility.Horizontal(() =>
                                {
                                    if (GUILayout.Button(BGStrings.Instance.Ok()))
                                    {
                                        // The input is a 0-based item index; a valid one maps to
                                        // its page, so index 65 at a page size of 30 goes to page
                                        // 2.
                                        if (combo < 0 || combo >= totalSize)
                                            BGEditorUtility.ShowInfo(BGStrings.Instance._Tex_Ar_shouldBe_and_, 0,
                                                totalSize - 1);
                                        else
                                        {
                                            Page = combo / PageSize;
                                            popup1.Close();
                                        }
                                    }

                                    if (GUILayout.Button(BGStrings.Instance.A4u()))
                                    {
                                        popup1.Close();
                                    }
                                }, GUILayout.ExpandWidth(false));
                            });
                        }
                    }
                }
            });
        }

        private void PageChanged()
        {
            GUIUtility.hotControl = 0;
            GUIUtility.keyboardControl = 0;
            pageChanged();
            GUIUtility.ExitGUI();
        }

        /// <summary>
        /// Records totalSize, clamps the page, and copies that page's slice into pageData; page is
        /// written directly, so StateChanged is not raised here.
        /// </summary>
        public virtual List<T> Filter(List<T> entities)
        {
            totalSize = entities == null ? 0 : entities.Count;

            var pageSize = PageSize;

            // A page that starts at or beyond the end is moved to floor(total / size): with 65
            // items at a page size of 30, page 4 becomes page 2.
            if (pageSize * page >= totalSize)
                page = Mathf.FloorToInt((float) totalSize / (float) pageSize);

            pageData.Clear();
            var start = page * pageSize;
            // end is capped at totalSize, so the last page may hold fewer than a full page of
            // items.
            var end = start + pageSize > totalSize ? totalSize : start + pageSize;
            for (var i = start; i < end; i++) pageData.Add((entities)[i]);

            return pageData;
        }


        /// <summary>
        /// Moves to the page that contains current (index 61 at a page size of 30 gives page 2) and
        /// raises StateChanged; it does nothing if the list is null or does not contain current.
        /// </summary>
        public void Sync(T current, List<T> list)
        {
            if (list == null) return;
            var index = list.IndexOf(current);
            if (index < 0) return;

            page = Mathf.FloorToInt((float) index / (float) PageSize);
            pageChanged();
        }


        private void pageChanged()
        {
            pageChangedCommand?.Invoke();
        }
        #endregion
    }
}
