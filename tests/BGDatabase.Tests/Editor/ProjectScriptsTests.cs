using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using EditorHost;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    public class ProjectScriptsTests
    {
        /// <summary>a component of the project's own scripts, compiled as the host does at its start, is added beside a binder and chosen as its target</summary>
        [Fact]
        public void ProjectScriptComponentIsAddedAndChosenAsBinderTarget()
        {
            var session = new EditorSession();
            var folder = Path.Combine(UnityEngine.Application.dataPath, "Scripts");
            Directory.CreateDirectory(folder);
            // The script goes into Assets/Scripts, which the host compiles; a null result fails
            // the test.
            File.WriteAllText(Path.Combine(folder, "ProjectScriptHero.cs"), "public class ProjectScriptHero : UnityEngine.MonoBehaviour { public int hp; }");
            Assert.NotNull(Host.CompileScripts(TextWriter.Null));
            // The folder is removed once compiled, so the file is not left in the project for
            // later tests.
            Directory.Delete(folder, true);

            session.Run("inspect BGDataBinderRowGo");
            // Adding the compiled component shows its int field hp at its default 0.
            Assert.Contains("PropertyField [hp] = 0", session.Run("add ProjectScriptHero"));
            session.Run("set " + session.Index("Target", 1) + " ProjectScriptHero");
            Assert.Equal("ProjectScriptHero", UnityEngine.Object.FindObjectsOfType<BGDataBinderRowGo>().Last().TargetComponent.GetType().Name);
        }
    }
}
