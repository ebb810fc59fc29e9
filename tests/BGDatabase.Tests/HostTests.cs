/*
 * Checks the editor host, which loads the editor assembly and runs text commands, and the helper
 * that reads and writes private fields by name.
 */
using System.IO;
using BansheeGz.BGDatabase.Editor;
using EditorHost;
using Xunit;

namespace BGDatabase.Tests
{
    public class HostTests
    {
        [Fact]
        public void HostLoadsEditorAssemblyAndAnswersCommands()
        {
            var host = new Host();
            Assert.Equal("BGDatabaseEditor", host.EditorAssembly.GetName().Name);
            var output = new StringWriter();
            Assert.True(host.Run("menu No/Such", output));
            Assert.Contains("no menu item", output.ToString());
            // Of the commands run here, only quit makes Run return false.
            Assert.False(host.Run("quit", output));
        }

        private class WithSecret
        {
            /// <summary>
            /// Starts at 1, so reading 5 back proves the write took effect.
            /// </summary>
            private int secret = 1;
        }

        [Fact]
        public void PrivateFieldReadsAndWrites()
        {
            var target = new WithSecret();
            BGPrivateField.Set(target, "secret", 5);
            Assert.Equal(5, BGPrivateField.Get<int>(target, "secret"));
        }
    }
}
