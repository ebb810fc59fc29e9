using BansheeGz.BGDatabase;

namespace BGDatabase.Tests.Fields
{
    internal static class FieldTestUtil
    {
        /// <summary>The repo saved to bytes and loaded into a new repo (which must save to the same bytes)</summary>
        public static BGRepo SaveAndLoad(BGRepo repo)
        {
            var bytes = repo.Save();
            var loaded = new BGRepo();
            loaded.Load(bytes);
            // The saved bytes must match, so that load followed by save loses nothing.
            Xunit.Assert.Equal(bytes, loaded.Save());
            return loaded;
        }

        public static T Field<T>(BGRepo repo, string meta, string field) where T : BGField
        {
            return (T)repo.GetMeta(meta).GetField(field);
        }
    }
}
