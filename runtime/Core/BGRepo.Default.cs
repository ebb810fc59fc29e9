using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>The default database (BGRepo.I): loaded from the database asset, through a custom model if one is set, else from Resources or StreamingAssets</summary>
    public partial class BGRepo
    {
        /// <summary>DefaultRepoErrorOnLoad when there is no database asset</summary>
        private const string NotFoundError = "Database asset is not found";

        public const string NoRepoMess = "Database is not loaded";
        public const string PrefRepoId = "repo_";

        private static BGRepo defaultRepo;
        /// <summary>
        /// Created once and handed to each loaded repo, so listeners survive reloads.
        /// </summary>
        private static BGRepoEvents defaultEvents = new BGRepoEvents();

        /// <summary>Path of the database asset inside a Resources folder, without extension</summary>
        public static string DefaultRepoAssetPath { get; set; } = "bansheegz_database";

        public static bool DefaultRepoLoaded { get; set; }

        /// <summary>Why the last load failed; null if it succeeded</summary>
        public static string DefaultRepoErrorOnLoad { get; set; }

        /// <summary>Set on a play mode switch; a load clears it and keeps DefaultEvents with the listeners the editor attached</summary>
        public static bool DefaultRepoResetEventsOnLoad { get; set; }

        public static bool IsLoading { get; private set; }

        /// <summary>There is no fallback database: a failed load leaves an empty one with Ok false</summary>
        public static bool IsFallbackRepo
        {
            get { return false; }
        }

        public static BGRepoCustomLoaderModel DefaultRepoCustomLoaderModel { get; private set; }

        /// <summary>Asset id of the database file the custom content came from (null without custom content)</summary>
        public static string DefaultRepoAssetId
        {
            get { return DefaultRepoCustomLoaderModel?.Database?.AssetId; }
        }

        /// <summary>Where the default database was loaded from</summary>
        public static BGLoaderForRepoA DefaultRepoLoader { get; private set; }

        /// <summary>Events of the default database; they stay with it across reloads</summary>
        public static BGRepoEvents DefaultEvents
        {
            get { return defaultEvents; }
        }

        /// <summary>Fired after each load of the default database: true if it loaded</summary>
        public static event Action<bool> OnLoad;

        public static BGRepo I
        {
            get
            {
                // The IsLoading guard makes a read during a load return the repo being loaded
                // instead of starting another load.
                if (!DefaultRepoLoaded && !IsLoading) Load();
                return defaultRepo;
            }
        }

        public static bool Ok
        {
            get
            {
                // an error set while unloaded stands in edit mode until the editor reloads (as it does on entering edit mode);
                // in play mode the database loads on first use
                if (!DefaultRepoLoaded && DefaultRepoErrorOnLoad != null && !Application.isPlaying) return false;
                // In play mode this loads the database on first use.
                return I != null && DefaultRepoErrorOnLoad == null;
            }
        }

        /// <summary>The database content to load instead of the Resources asset (null: use Resources)</summary>
        public static void SetDefaultRepoContentModel(BGRepoCustomLoaderModel model)
        {
            DefaultRepoCustomLoaderModel = model;
        }

        public static void Load()
        {
            Load(null);
        }

        public static void Load(BGRepoLoadingContext context)
        {
            IsLoading = true;
            try
            {
                var repo = new BGRepo();
                // while it loads, BGRepo.I is this repo: formulas in it find their tables
                defaultRepo = repo;
                string error = null;
                BGLoaderForRepoA loader = DefaultRepoCustomLoaderModel != null
                    ? new BGLoaderForRepoCustomModel(DefaultRepoCustomLoaderModel)
                    : (BGLoaderForRepoA)new BGLoaderForRepoResources(DefaultRepoAssetPath);
                try
                {
                    var content = loader.Load();
                    // StreamingAssets is tried only when Resources has nothing and no custom
                    // content is set.
                    if (content == null && DefaultRepoCustomLoaderModel == null)
                    {
                        var streamingAssetsLoader = new BGLoaderForRepoStreamingAssets();
                        content = streamingAssetsLoader.Load();
                        // The loader reported is the one that gave the content; when neither has
                        // any, the Resources loader stays.
                        if (content != null) loader = streamingAssetsLoader;
                    }
                    if (content == null) error = NotFoundError;
                    else repo.Load(content);
                }
                catch (Exception e)
                {
                    error = "Database can not be loaded: " + e.Message;
                    Debug.LogException(e);
                    // A fresh empty repo replaces the one that may be half-filled.
                    repo = new BGRepo();
                }

                DefaultRepoResetEventsOnLoad = false;
                // The events are swapped in after loading, so the load itself fires nothing on the
                // default events.
                repo.Events = defaultEvents;
                defaultRepo = repo;
                DefaultRepoLoader = loader;
                DefaultRepoErrorOnLoad = error;
                DefaultRepoLoaded = true;
                // The context hook runs once the state is set, but before the OnLoad listeners.
                context?.OnBeforeFiringOnLoad?.Invoke();
                OnLoad?.Invoke(error == null);
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
