/*
 * Runs a text search over every table and entity of the default repo and draws the matches grouped
 * by table. A SearchRequest snapshot holds the filter and skip options and decides whether an
 * entity id or a field value contains the filter. Search walks all tables, builds one summary per
 * table with at least one match, and keeps the request for later refreshes and for highlighting
 * cells. Each draw first checks that no table or matched entity was deleted, and re-runs the last
 * search if one was. The view switches between the scrolling list of summaries and the details
 * view of a single table, which survives re-searches while that table still has matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSearchAnywhereResult
    {
        /// <summary>
        /// Immutable set of search options; the window builds one when Search is pressed, so later
        /// toggle changes have no effect until the next search.
        /// </summary>
        public class SearchRequest
        {
            private readonly string filter;
            private readonly bool skipIds;
            private readonly bool skipNames;
            private readonly bool skipNonStringFields;
            private readonly bool skipRelationFields;
            private readonly bool caseSensitive;

            public string Filter => filter;

            public bool SkipIds => skipIds;

            public bool SkipNames => skipNames;

            public bool SkipNonStringFields => skipNonStringFields;

            public bool SkipRelationFields => skipRelationFields;
            public bool CaseSensitive => caseSensitive;

            public SearchRequest(string filter, bool caseSensitive, bool skipIds, bool skipNames, bool skipNonStringFields,
                bool skipRelationFields)
            {
                this.filter = filter;
                this.caseSensitive = caseSensitive;
                this.skipIds = skipIds;
                this.skipNames = skipNames;
                this.skipNonStringFields = skipNonStringFields;
                this.skipRelationFields = skipRelationFields;
            }

            /// <summary>
            /// Field text is compared with invariant-culture rules, while ids are compared
            /// ordinally; both honour the case flag.
            /// </summary>
            private StringComparison Comp { get { return caseSensitive ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase; } }
            /// <summary>
            /// An entity matches if its id or any one of its fields matches; the first hit ends the
            /// scan.
            /// </summary>
            public bool Comply(BGEntity entity)
            {
                //id
                if (Comply(entity.Id)) return true;

                //field values

                for (int i = 0, count = entity.Meta.CountFields; i < count; i++)
                {
                    var field = entity.Meta.GetField(i);
                    if (Comply(entity, field)) return true;
                }
                return false;
            }
            public bool Comply(BGId entityId)
            {
                // The id matches on its string form, unless ids are skipped.
                return !skipIds && entityId.ToString().Contains(filter, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// The field kind decides which skip flags apply before the row's text is tested. Name
            /// fields depend only on skipNames and string fields are always tested. Relation fields
            /// are skipped by either the relation or the non-string flag, and every other kind by
            /// the non-string flag.
            /// </summary>
            public bool Comply(BGEntity entity, BGField field)
            {
                //tests:
                if (field is BGFieldEntityNameContract)
                {
                    if (skipNames) return false;
                }
                else if (field is BGFieldStringAContract)
                {
                }
                else if (field is BGAbstractRelationI)
                {
                    if (skipRelationFields || skipNonStringFields) return false;
                }
                else
                {
                    if (skipNonStringFields) return false;
                }

                var text = field.ToString(entity.Index);
                // A field with no text for this row never matches.
                if (text == null) return false;
                if (!text.Contains(filter,Comp)) return false;

                return true;
            }
        }

        private bool editingIsEnabled;
        /// <summary>
        /// One summary per table with at least one match, in the order the repo lists its tables.
        /// </summary>
        private readonly List<BGSearchAnywhereMetaSummary> metas = new List<BGSearchAnywhereMetaSummary>();

        public bool Empty { get { return metas.Count == 0; } }

        private static Texture2D rowTexture;

        private static Texture RowTexture
        {
            // Translucent green 1x1 texture, created on first use and reused, that tints matching
            // cells.
            get { return BGEditorUtility.Texture1X1(ref rowTexture, () => new Color(0, 1, 0, 0.1f)); }
        }

        private SearchRequest lastRequest;
        public SearchRequest LastRequest { get { return lastRequest; } }

        private readonly BGScrollView.DefaultScrollView scrollView;
        /// <summary>
        /// When set, the details view of one table is drawn instead of the summary list.
        /// </summary>
        private BGSearchAnywhereMetaDetails details;

        public BGSearchAnywhereResult()
        {
            scrollView = new BGScrollView.DefaultScrollView(MetasGui, false, false);
        }

        public bool EditingIsEnabled
        {
            get { return editingIsEnabled; }
            set
            {
                // Only a real change rebuilds the results, because each table gets its editing
                // flag when it is constructed.
                if (editingIsEnabled == value) return;
                editingIsEnabled = value;
                Refresh(true);
            }
        }

        public void Refresh(bool force)
        {
            if (!force)
            {
                // A non-forced refresh stops here while every table and matched entity still
                // exists; All is also true for an empty list.
                if (metas.All(b => b.IsValid)) return;
            }
            // With no previous search there is nothing to repeat, so the results and the details
            // view are cleared.
            if (lastRequest == null)
            {
                metas.Clear();
                details = null;
            }
            else
            {
                Search(lastRequest);
            }
        }

        public void Search(SearchRequest request)
        {
            this.lastRequest = request;
            metas.Clear();
            BGRepo.I.ForEachMeta(meta =>
            {
                BGSearchAnywhereMetaSummary metaSummary = null;
                // The summary is created on the first match, so tables without matches add nothing
                // to the list.
                meta.ForEachEntity(entity =>
                {
                    if (!request.Comply(entity)) return;
                    if (metaSummary == null)
                    {
                        metaSummary = new BGSearchAnywhereMetaSummary(meta, OpenDetails, EntityDecorator, editingIsEnabled);
                    }
                    metaSummary.Add(entity);
                });

                if (metaSummary != null) metas.Add(metaSummary);
            });

            // An open details view is rebuilt over the new summary with the same table id, or
            // closed if that table no longer matches.
            if (details != null)
            {
                var newDetails = metas.FirstOrDefault(s => s.meta.Id == details.meta.Id);
                details = (newDetails == null)
                    ? null
                    : new BGSearchAnywhereMetaDetails(newDetails, CloseDetails, EntityDecorator, editingIsEnabled);
            }
        }

        private void EntityDecorator(Rect rect, BGEntity entity, BGField field, BGEntityListTable.ColumnType columnType)
        {
            // Only repaint events go on to the match tests and the drawing.
            if (!BGEditorUtility.EventIsRepaint) return;

            var decorate = false;
            // Field cells are tinted when that field's text matches and id cells when the id
            // matches, by the same rules as the search; other column types stay plain.
            switch (columnType)
            {
                case BGEntityListTable.ColumnType.Field:
                    if (lastRequest.Comply(entity, field)) decorate = true;
                    break;
                case BGEntityListTable.ColumnType.Id:
                    if (lastRequest.Comply(entity.Id)) decorate = true;
                    break;
            }

            if (decorate) GUI.DrawTexture(rect,RowTexture);
        }

        private void OpenDetails(BGSearchAnywhereMetaSummary meta)
        {
            // Every summary gets this as its switch callback; it builds a details view with the
            // current editing flag.
            details = new BGSearchAnywhereMetaDetails(meta, CloseDetails, EntityDecorator, editingIsEnabled);
        }

        private void CloseDetails(BGSearchAnywhereMetaDetails meta)
        {
            details = null;
        }

        public void Gui()
        {
            if (!BGRepo.DefaultRepoLoaded)
            {
                BGRepo.Load();
            }

            if (!BGRepo.Ok)
            {
                BGEditorUtility.HelpBox("There is no repo (or repo is broken) in the project. Please select DB in project tree in the bottom left corner. Or select or create DB in DB manager. See BGDatabase Help for more details", MessageType.Error);
                return;
            }
            // A cheap validity check runs on each draw and repeats the last search only if
            // something matched was deleted.
            Refresh(false);
            // With no matches, the message tells "nothing searched yet" apart from "nothing
            // found".
            if (Empty)
            {
                if (lastRequest == null)
                {
                    BGEditorUtility.HelpBox("Type something in search box, and please do not use quotes",MessageType.Info);
                }
                else
                {
                    BGEditorUtility.HelpBox("There were no matches for '" + lastRequest.Filter + "'", MessageType.Warning);
                }
                return;
            }

            if (details == null)
            {
                scrollView.Gui();
            }
            else
            {
                details.Gui();
            }
        }

        private void MetasGui()
        {
            foreach (var meta in metas)
            {
                meta.Gui();
                GUILayout.Space(4);
            }
            GUILayout.FlexibleSpace();
        }
    }
}
