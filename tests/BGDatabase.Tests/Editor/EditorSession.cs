using System;
using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using EditorHost;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    /// <summary>The host, as a user drives it: a fresh Unity project folder, commands, and the controls of the last frame</summary>
    public class EditorSession
    {
        /// <summary>
        /// Static, so one host serves every session. Later sessions send it "close" instead of
        /// starting a new one.
        /// </summary>
        private static Host host;

        public EditorSession()
        {
            // Windows, objects, menu, focus and dialog answers are static and outlive a test, so
            // they are reset here.
            foreach (var window in Windows.Open.ToArray()) window.Close();
            foreach (var gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>()) UnityEngine.Object.DestroyImmediate(gameObject);
            Imgui.Menu = null;
            GUIUtility.keyboardControl = 0;
            Windows.DialogAnswer = true;
            // Everything under Assets except the BansheeGz folder is deleted, so each session
            // starts from an empty project.
            foreach (var entry in Directory.GetFileSystemEntries(Application.dataPath).Where(e => Path.GetFileName(e) != "BansheeGz"))
            {
                if (Directory.Exists(entry)) Directory.Delete(entry, true);
                else File.Delete(entry);
            }
            BGRepo.Load();
            if (host == null) host = new Host();
            else host.Run("close", TextWriter.Null);
        }

        /// <summary>runs a host command, returns what it printed</summary>
        public string Run(string command)
        {
            var output = new StringWriter();
            host.Run(command, output);
            // Any error recorded while the command ran fails the test at this command.
            Assert.Null(Imgui.Error);
            return output.ToString();
        }

        /// <summary>index of the first control drawn with this label (or value)</summary>
        public int Index(string label, int skip = 0)
        {
            // Matches label or value. skip picks a later match when several controls share the
            // text.
            var found = Imgui.Controls.Where(c => c.Label == label || c.Value == label).Skip(skip).FirstOrDefault();
            Assert.True(found != null, "no control [" + label + "] in: " + string.Join(", ", Imgui.Controls.Select(c => c.Kind + ":" + c.Label)));
            return found.Index;
        }

        public bool Has(string label)
        {
            return Imgui.Controls.Any(c => c.Label == label || c.Value == label);
        }

        public string Click(string label, int skip = 0)
        {
            return Run("click " + Index(label, skip));
        }

        public string Set(string label, string value)
        {
            return Run("set " + Index(label) + " " + value);
        }

        /// <summary>opens the window and creates a new database from the landing page, as a new user does</summary>
        public void OpenWithNewDatabase()
        {
            // The folder must exist before it is entered as the database path.
            Directory.CreateDirectory(Path.Combine(Application.dataPath, "Db", "Resources"));
            Run("menu Window/BGDatabase");
            // The landing page may already show the create form.
            if (Has("Create project")) Click("Create project");
            Set("Folder path", "Assets/Db/Resources");
            Click("Import example");
            Assert.True(BGRepo.Ok);
        }
    }
}
