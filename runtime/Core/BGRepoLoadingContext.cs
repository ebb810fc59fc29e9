using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>Options for loading the default database</summary>
    public class BGRepoLoadingContext
    {
        /// <summary>Runs after the database is loaded, before BGRepo.OnLoad is fired</summary>
        public Action OnBeforeFiringOnLoad { get; set; }
    }
}
