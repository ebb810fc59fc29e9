/*
 * Draws the Unity inspector for a BGDatabasePreloaderGo. It loads the default repository when
 * needed and shows a collapsible help text and two flag toggles. It also shows buttons that open
 * popup tables listing the repository's metas, keys, indexes and relation fields. OnEnable builds
 * the four table views once, before any drawing. Before either flag is set, saveState prunes
 * settings that no longer resolve to a meta, key, index or relation field, then records an undo
 * step.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>DO NOT USE IN GAME</summary>
    [CustomEditor(typeof(BGDatabasePreloaderGo), true)]
    public class BGEditorDatabasePreloaderGo : UnityEditor.Editor
    {
        /// <summary>
        /// Cast from target in OnEnable; OnInspectorGUI and the flag handlers read it, so OnEnable
        /// must have run first.
        /// </summary>
        private BGDatabasePreloaderGo preloader;
        private settingTableMeta _settingTableMeta;
        private settingTableKey _settingTableKey;
        private settingTableIndex _settingTableIndex;
        private settingTableReverseRelation _settingTableReverseRelation;
        /// <summary>
        /// Whether the help text area is expanded; render flips it when its button is pressed.
        /// </summary>
        private bool show;

        protected virtual void OnEnable()
        {
            preloader = (BGDatabasePreloaderGo) target;


            // The key, index and relation tables collect their rows from BGRepo.I inside their
            // constructors, so they list what the repository held when the editor was enabled.
            _settingTableMeta = new settingTableMeta(preloader);
            _settingTableKey = new settingTableKey(preloader);
            _settingTableIndex = new settingTableIndex(preloader);
            _settingTableReverseRelation = new settingTableReverseRelation(preloader);
        }

        public override void OnInspectorGUI()
        {
            // While the editor is switching into play mode but not yet playing, and
            // PrintLoadingTime is on, only a warning is drawn and the repository is not loaded.
            if (preloader.PrintLoadingTime && !EditorApplication.isPlaying &&
                EditorApplication.isPlayingOrWillChangePlaymode)
            {
                BGEditorUtility.UniformStyle(() => BGEditorUtility.Label(S.BGDatabasePreloaderGORunWarning));
            }
            else
            {
                // The default repository is loaded before drawing so DoGui can test BGRepo.Ok and
                // the tables can read it.
                if (!BGRepo.DefaultRepoLoaded) BGRepo.Load();
                BGEditorUtility.UniformStyle(DoGui);
            }
        }

        private static void saveState(BGDatabasePreloaderGo preloader, string undoName)
        {
            // Iterates over a copy so RemoveMetaSetting can run inside the loop without disturbing
            // enumeration. A setting is dropped only when its Meta is null and its MetaId parses;
            // settings with an unparseable MetaId are kept.
            foreach (var setting in new List<BGDatabasePreloaderGo.PreloaderMetaSetting>(preloader.TableSettings))
            {
                BGId metaId;
                if (setting.Meta == null && BGId.TryParse(setting.MetaId, out metaId)) preloader.RemoveMetaSetting(metaId);
            }

            var keys = preloader.Keys;
            // Walks backwards so RemoveAt never shifts an element not yet visited: with three
            // entries, removing index 2 leaves indexes 0 and 1 in place.
            for (var i = keys.Count - 1; i >= 0; i--)
            {
                if (keys[i].Key == null) keys.RemoveAt(i);
            }

            var indexes = preloader.Indexes;
            for (var i = indexes.Count - 1; i >= 0; i--)
            {
                if (indexes[i].Index == null) indexes.RemoveAt(i);
            }

            var reverseRelations = preloader.ReverseRelations;
            for (var i = reverseRelations.Count - 1; i >= 0; i--)
            {
                // A null Field also fails the is test, so such entries are removed together with
                // non-relation fields.
                if (!(reverseRelations[i].Field is BGAbstractRelationI)) reverseRelations.RemoveAt(i);
            }

            // Undo.RecordObject snapshots the object at this call, so the removals above are not
            // part of this undo step; only the flag change the caller makes next is undoable.
            Undo.RecordObject(preloader, undoName);
        }


        private void DoGui()
        {
            //warning: Editor text

            BGEditorUtility.Horizontal(render, new GUILayoutOption[] { });

            // Joins six help strings by newlines, with an extra blank line before the last one.
            if (show)
            {
                GUILayout.TextArea(
                    S.BGDatabasePreloaderGOHelp[0] + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOHelp[1] + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOHelp[2] + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOHelp[3] + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOHelp[4] + System.Environment.NewLine + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOHelp[5],
                    BGStyle.Editor_textArea, GUILayout.ExpandHeight(true));
            }

            // With a repository that is not OK, the error replaces the toggles and tabs, and
            // nothing below is drawn.
            if (!BGRepo.Ok)
            {
                BGEditorUtility.HelpBox(S.BGDatabasePreloaderGOHelp[6], MessageType.Error);
                return;
            }

            //warning: Editor text

            BGEditorUtility.EditorToggle(
                new GUIContent(S.BGDatabasePreloaderGOEditorToggle[0], S.BGDatabasePreloaderGOEditorToggle[1]),
                preloader.DoNotInitializeKeys, v => changeFlagDoNotInitializeKeys(v));
            // This flag also decides whether OnInspectorGUI shows the play-mode warning instead of
            // the full inspector.
            BGEditorUtility.EditorToggle(new GUIContent(S.BGDatabasePreloaderGOEditorToggle[2],
                    S.BGDatabasePreloaderGOEditorToggle[3] + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOEditorToggle[4] + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOEditorToggle[5] + System.Environment.NewLine +
                    S.BGDatabasePreloaderGOEditorToggle[6]),
                preloader.PrintLoadingTime, changeFlagPrintLoadingTime);

            BGEditorUtility.TabPanel(
                //warning: Editor text

                S.BGDatabasePreloaderGOEditorTab, tabs);
        }

        private void render()
        {
            BGEditorUtility.HelpBox(S.BGDatabasePreloaderGOHelp[7], MessageType.Info);
            // The label shows one of two help strings depending on whether the help text is
            // expanded.
            if (GUILayout.Button(show ? S.BGDatabasePreloaderGOHelp[8] : S.BGDatabasePreloaderGOHelp[9],
                    BGStyle.Button, GUILayout.ExpandHeight(true)))
                show = !show;
        }

        /// <summary>
        /// saveState runs before the assignment so the recorded undo state holds the previous flag
        /// value.
        /// </summary>
        private void changeFlagDoNotInitializeKeys(bool flag) //warning: Editor text
        {
            saveState(preloader, S.BGDatabasePreloaderGOUndo[0]);
            preloader.DoNotInitializeKeys = flag;
        }

        private void changeFlagPrintLoadingTime(bool flag) //warning: Editor text
        {
            saveState(preloader, S.BGDatabasePreloaderGOUndo[1]);
            preloader.PrintLoadingTime = flag;
        }

        private void tabs()
        {
            // When DoNotInitializeKeys is on, all four popup buttons are drawn disabled.
            using (BGUsingEditor.DisableGUI(preloader.DoNotInitializeKeys))
            {
                //warning: Editor text

                if (GUILayout.Button(S.BGDatabasePreloaderGOMessage[0], BGStyle.Button))
                    BGPopup.Popup(S.BGDatabasePreloaderGOMessage[0], 400f, 340, delegate { _settingTableMeta.Gui(); });
                if (GUILayout.Button(S.BGDatabasePreloaderGOMessage[1], BGStyle.Button))
                    BGPopup.Popup(S.BGDatabasePreloaderGOMessage[1], 600f, 340, delegate { _settingTableKey.Gui(); });
                if (GUILayout.Button(S.BGDatabasePreloaderGOMessage[2], BGStyle.Button))
                    BGPopup.Popup(S.BGDatabasePreloaderGOMessage[2], 500f, 340,
                        delegate { _settingTableIndex.Gui(); });
                if (GUILayout.Button(S.BGDatabasePreloaderGOMessage[3], BGStyle.Button))
                    BGPopup.Popup(S.BGDatabasePreloaderGOMessage[3], 500f, 340, delegate { _settingTableReverseRelation.Gui(); });
            }
        }

        /// <summary>
        /// Base for the popup tables: rows come from Items and are passed through a pager each time
        /// the table asks its Provider.
        /// </summary>
        private abstract class tableMeta<T> : BGTableView<T>
        {
            private readonly BGPager<T> _pager;

            public tableMeta(string title) : base(title, null)
            {
                UseScrollView = true;
                // GetSize supplies the pager's total from the subclass's Size, SizeGetter returns
                // 10, and the go button is off.
                _pager = new BGPager<T>(GetSize, null) { SizeGetter = () => 10, DisableGoButton = true };
                Provider = delegate { return _pager.Filter(Items); };
            }

            protected override void AdditionalHeader()
            {
                BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack) { padding = new RectOffset(0, 0, 1, 1) },
                    delegate
                    {
                        _pager.Gui();
                        GUILayout.FlexibleSpace();
                    });
            }

            private int GetSize()
            {
                return Size;
            }

            protected abstract int Size { get; }

            protected abstract List<T> Items { get; }
        }

        /// <summary>
        /// Each row pairs a repository meta with the preloader's setting for that meta's id, as
        /// returned by GetMetaSetting.
        /// </summary>
        private class settingTableMeta :
            tableMeta<global::System.Tuple<BGDatabase.BGMetaEntity, global::BansheeGz.BGDatabase.BGDatabasePreloaderGo.PreloaderMetaSetting>>
        {
            private readonly BGDatabasePreloaderGo _loader;

            public settingTableMeta(BGDatabasePreloaderGo loader) : base(S.BGDatabasePreloaderGOTableMeta[0])
            {
                this._loader = loader;
            }

            protected override List<global::System.Tuple<BGDatabase.BGMetaEntity, global::BansheeGz.BGDatabase.BGDatabasePreloaderGo.PreloaderMetaSetting>> Items
            {
                get
                {
                    // Cleared and refilled on every read, so the rows follow the current
                    // repository metas while one list is reused.
                    _collection.Clear();
                    BGRepo.I.ForEachMeta(ForEachMeta);

                    return _collection;
                }
            }

            protected override int Size
            {
                // Read from the repository instead of _collection, so the pager has a total even
                // before Items has been read.
                get { return BGRepo.I.CountMeta; }
            }

            private void ForEachMeta(BGDatabase.BGMetaEntity meta)
            {
                _collection.Add(Tuple.Create(meta, _loader.GetMetaSetting(meta.Id)));
            }

            private readonly List<global::System.Tuple<BGDatabase.BGMetaEntity, global::BansheeGz.BGDatabase.BGDatabasePreloaderGo.PreloaderMetaSetting>>
                _collection =
                    new List<global::System.Tuple<BGDatabase.BGMetaEntity,
                        global::BansheeGz.BGDatabase.BGDatabasePreloaderGo.PreloaderMetaSetting>>();
        }

        private class settingTableKey :
            tableMeta<BGDatabase.BGKey>
        {
            private readonly List<BGDatabase.BGKey> collection = new List<BGDatabase.BGKey>();

            public settingTableKey(BGDatabasePreloaderGo preloader) : base(S.BGDatabasePreloaderGOTableKeys[0])
            {
                // Keys of every meta are gathered once here; keys added later do not appear until
                // the editor is enabled again.
                BGRepo.I.ForEachMeta(meta => meta.ForEachKey(key => collection.Add(key)));
            }

            protected override int Size
            {
                get { return collection.Count; }
            }

            protected override List<BGDatabase.BGKey> Items
            {
                get { return collection; }
            }
        }


        private class settingTableIndex :
            tableMeta<BGDatabase.BGIndex>
        {
            private readonly List<BGDatabase.BGIndex> collection = new List<BGDatabase.BGIndex>();

            public settingTableIndex(BGDatabasePreloaderGo preloader) : base(S.BGDatabasePreloaderGOTableIndexes[0])
            {
                // Indexes of every meta are gathered once here, in the same way as the key table.
                BGRepo.I.ForEachMeta(meta => meta.ForEachIndex(index => collection.Add(index)));
            }

            protected override int Size
            {
                get { return collection.Count; }
            }

            protected override List<BGDatabase.BGIndex> Items
            {
                get { return collection; }
            }
        }

        private class settingTableReverseRelation :
            tableMeta<BGDatabase.BGField>
        {
            private readonly List<BGDatabase.BGField> collection = new List<BGDatabase.BGField>();

            public settingTableReverseRelation(BGDatabasePreloaderGo preloader) : base(S
                .BGDatabasePreloaderGOTableReverseRelations[0])
            {
                // The filter admits only BGAbstractRelationI fields, the same test saveState uses
                // to keep reverse-relation entries.
                BGRepo.I.ForEachMeta(meta =>
                    meta.ForEachField(field => collection.Add(field), f => f is BGDatabase.BGAbstractRelationI));
            }

            protected override int Size
            {
                get { return collection.Count; }
            }

            protected override List<BGDatabase.BGField> Items
            {
                get { return collection; }
            }
        }
    }
}
