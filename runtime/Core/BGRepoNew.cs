using System.Text;

namespace BansheeGz.BGDatabase
{
    /// <summary>Content of a new, empty database file</summary>
    public static class BGRepoNew
    {
        public static string RepoContent
        {
            get { return Encoding.UTF8.GetString(new BGRepo().Save()); }
        }
    }
}
