/*
 * Builds the repository window's eight-tab view and keeps the selected table in step between the
 * database tab (index 0) and the configuration tab (index 1). Selection changes in either pane are
 * stored as a pending request that records which pane it came from. RepoTabChanged then applies
 * the request when the user switches to the other tab. Repository structure events, subscribed on
 * the first Toolbar call, reset the configuration pane. All syncing is skipped while
 * DoNotSyncActiveTable is set, which starts from the saved editor preference.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGRepoTabbedView : BGTabbedView
    {
        private readonly BGSplitPaneDatabase paneDatabase;
        private readonly BGSplitPaneMeta paneConfig;
        private readonly BGMergeMasterPane _paneMerge;

        private bool subscribed;
        /// <summary>
        /// Pending selection: Config true means it came from the configuration pane and is meant
        /// for the database tab; false means the opposite.
        /// </summary>
        private PreselectRequest _preselectRequest;
        private bool _doNotSyncActiveTable;

        public BGSplitPaneDatabase PaneDatabase => paneDatabase;
        public BGSplitPaneMeta PaneConfig => paneConfig;

        public bool DoNotSyncActiveTable
        {
            set { _doNotSyncActiveTable = value; }
        }

        /// <summary>
        /// The title array and the view array both have eight slots, and the views are filled in
        /// the same order as the titles.
        /// </summary>
        public BGRepoTabbedView() : base(
            new[]
            {
                va.apa.qK(), va.apa.qk(), va.apa.qL(), va.apa.ql(), va.apa.qM(), va.apa.qm(), va.apa.qN(),
                va.apa.DL()
            },
            new BGView[8])
        {
            int tabEntryNo = 0;
            // The database pane must sit at index 0 and the configuration pane at index 1, because
            // RepoTabChanged switches on these indices.
            Views[tabEntryNo++] = paneDatabase = new BGSplitPaneDatabase();
            Views[tabEntryNo++] = paneConfig = new BGSplitPaneMeta();
            Views[tabEntryNo++] = new BGSplitPaneSceneExplorer();
            Views[tabEntryNo++] = _paneMerge = new BGMergeMasterPane();
            Views[tabEntryNo++] = new BGSplitPaneSync();
            Views[tabEntryNo++] = new BGSplitPanePlugins();
            Views[tabEntryNo++] = new BGSplitPaneAddon();
            Views[tabEntryNo] = new BGSplitPaneSettings();

            OnChange += RepoTabChanged;
            paneDatabase.OnChange += DatabaseMetaChanged;
            paneConfig.OnChange += ConfigMetaChanged;

            _doNotSyncActiveTable = BGEditorPrefs.DoNotSyncActiveTable;
        }

        private void OnStructureChange(object sender, BGEventArgsMeta args)
        {
            paneConfig.ResetRequest();
        }

        private void OnBatchChange(object sender, BGEventArgsBatch args)
        {
            if (!args.StructureChange) return;
            paneConfig.ResetRequest();
        }

        private void RepoTabChanged()
        {
            if (_doNotSyncActiveTable) return;

            switch (SelectedTab)
            {
                case 0:
                    // True only when a request exists and it came from the configuration pane.
                    if (_preselectRequest?.Config ?? false)
                    {
                        BGMetaEntity entity = BGRepo.I.GetMeta(_preselectRequest.Id);
                        if (entity != null)
                        {
                            //if this is just nested one, get the root-most parent table
                            for (int iterations = 0;
                                entity is BGMetaNestedContract contract &&
                                   iterations++ < 1000;
                                entity = contract.Owner)
                            {
                            }

                            if (!(entity is BGMetaNestedContract)) paneDatabase.Select(new BGEntityNavigation.RowPointer(entity.Id));
                        }
                    }

                    // The request is dropped on every visit to the database tab, whether or not it
                    // was applied.
                    _preselectRequest = null;
                    break;
                case 1:
                    // The lifted comparison is false when there is no request, so this branch only
                    // runs for a request from the database pane.
                    if (_preselectRequest?.Config == false)
                    {
                        BGMetaEntity entity = BGRepo.I.GetMeta(_preselectRequest.Id);
                        if (entity != null)
                        {
                            paneConfig.SelectAndNavigate(entity);
                        }

                        _preselectRequest = null;
                    }
                    else if (_preselectRequest == null && paneConfig.Current != null)
                    {
                        _preselectRequest = new PreselectRequest {Config = true, Id = paneConfig.Current.Id};
                    }

                    break;
            }
        }

        private void ConfigMetaChanged(BGMetaObject obj)
        {
            if (_doNotSyncActiveTable) return;

            BGMetaEntity meta = obj as BGMetaEntity;
            // Configuration selections that are not tables, such as fields, leave the pending
            // request unchanged.
            if (meta == null) return;

            _preselectRequest = new PreselectRequest {Config = true, Id = meta.Id};
        }

        public void DatabaseMetaChanged(BGMetaEntity meta)
        {
            if (_doNotSyncActiveTable) return;

            // A null selection clears the pending request; otherwise Config stays at its default
            // false, marking it as coming from the database pane.
            _preselectRequest = meta == null ? null : new PreselectRequest {Id = meta.Id};
        }

        public override void Dispose()
        {
            base.Dispose();
            OnChange -= RepoTabChanged;
            paneDatabase.OnChange -= DatabaseMetaChanged;
            paneConfig.OnChange -= ConfigMetaChanged;

            BGRepo.DefaultEvents.OnBatchUpdate -= OnBatchChange;
            BGRepo.DefaultEvents.OnRepoStructureChange -= OnStructureChange;

            // Resetting the flag lets a later Toolbar call subscribe again.
            subscribed = false;
        }

        public void OnReload()
        {
            _paneMerge?.OnReload();
        }

        public override void Toolbar()
        {
            // Subscription happens lazily on the first toolbar draw, and the flag keeps the
            // handlers from being added twice.
            if (!subscribed)
            {
                subscribed = true;
                BGRepo.I.Events.OnBatchUpdate += OnBatchChange;
                BGRepo.I.Events.OnRepoStructureChange += OnStructureChange;
            }

            base.Toolbar();
        }

        private class PreselectRequest
        {
            public bool Config;
            public BGId Id;
        }
    }
}
