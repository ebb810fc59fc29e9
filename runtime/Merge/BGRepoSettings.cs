using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings shared by the database views</summary>
    public static class BGRepoSettings
    {
        /// <summary>The page sizes a pager offers</summary>
        public static List<int> bgPageSizes()
        {
            return new List<int> { 10, 20, 30, 40, 50, 100, 200, 500, 1000 };
        }
    }
}
