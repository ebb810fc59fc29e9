using System.IO;
using BansheeGz.BGDatabase;
using UnityEngine;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    public class StartTests
    {
        [Fact]
        public void LandingPageCreatesDatabaseAndWindowShowsTabs()
        {
            var session = new EditorSession();
            var shown = session.Run("menu Window/BGDatabase");
            Assert.Contains("Create project", shown);
            session.OpenWithNewDatabase();
            Assert.True(File.Exists(Path.Combine(Application.dataPath, "Db", "Resources", "bansheegz_database.bytes")));
            shown = session.Run("show");
            Assert.Contains("Tab [Database]", shown);
            Assert.Contains("Tab [Configuration]", shown);
            Assert.Contains("Tab [Settings]", shown);
            Assert.Equal(0, BGRepo.I.CountMeta);
        }
    }
}
