/*
 * Drives the BGDatabase editor window through an EditorSession of text commands and checks what a
 * user sees and what is kept. The cases are a sprite cell and a number cell, an editor preference
 * read back by a second host process, and a data binder filled when play starts. Each test first
 * opens the window on a new database through OpenWithNewDatabase. It then builds tables with the
 * BGDatabase API and acts on controls found by label, or by kind in Imgui.Controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace BGDatabase.Tests.Editor
{
    /// <summary>What a user sees in the frames and keeps, as in Unity: sprites in cells, typed text, preferences after a restart, binders in play mode</summary>
    public class SeenAndKeptTests
    {
        private static EditorSession OpenWithNewDatabase()
        {
            var session = new EditorSession();
            // the landing page keeps its wizard page (static, as in Unity) from an earlier test
            session.Run("menu Window/BGDatabase");
            // Back is clicked only when it is shown, so the session's own OpenWithNewDatabase
            // starts from the same page whichever test ran before.
            if (session.Has("Back")) session.Click("Back");
            session.OpenWithNewDatabase();
            return session;
        }

        [Fact]
        public void SpriteCellShowsItsSpriteAndNumberCellKeepsItsValueOnText()
        {
            var session = OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "items");
            var count = new BGFieldInt(items, "count");
            new BGFieldUnitySprite(items, "icon");
            count[items.NewEntity().Index] = 3;
            File.WriteAllBytes(Path.Combine(Application.dataPath, "Db", "Resources", "hero.png"), new byte[0]);
            session.Click("Configuration");
            session.Click("Database");
            session.Click("items");

            var cell = Imgui.Controls.First(c => c.Kind == "IntField").Index;
            // Typing the non-number "many" into the int cell must leave the stored value at 3.
            session.Run("set " + cell + " many");
            Assert.Equal(3, count[0]);

            // The control right after the count cell is taken as the icon cell; after clicking it,
            // a frame lists the png by its Assets path to be clicked.
            session.Run("click " + (cell + 1));
            session.Run("show");
            session.Click("Assets/Db/Resources/hero.png");
            Assert.Contains("Texture [hero]", session.Run("show"));
        }

        [Fact]
        public void PreferenceIsKeptAfterTheHostRestarts()
        {
            var session = OpenWithNewDatabase();
            session.Click("Settings");
            session.Click("Editor");
            // The toggle is drawn right after its label, hence the +1.
            var toggle = session.Index("Case insensitive names check") + 1;
            session.Run("click " + toggle);
            try
            {
                // the host started again, as a process of its own in this Unity project folder
                var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "EditorHost.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
                using (var host = Process.Start(start))
                {
                    // Sends the command followed by "end"; the host prints the command's frame and
                    // then "unknown command: end", so the lines read before that, or up to end of
                    // stream, are exactly that frame.
                    string Run(string command)
                    {
                        // an unknown command after it: the host says so once the frame is printed
                        host.StandardInput.WriteLine(command + "\nend");
                        var shown = new List<string>();
                        for (var line = host.StandardOutput.ReadLine(); line != null && line != "unknown command: end"; line = host.StandardOutput.ReadLine()) shown.Add(line);
                        return string.Join("\n", shown);
                    }
                    // Finds the frame line ending in " [label]" and clicks the index that starts
                    // it; First throws if no such line is shown.
                    string Click(string shown, string label) => Run("click " + shown.Split('\n').First(line => line.EndsWith(" [" + label + "]")).Split(' ')[0]);
                    var editor = Click(Click(Run("menu Window/BGDatabase"), "Settings"), "Editor");
                    // Closing stdin ends the host's input once the frame has been read.
                    host.StandardInput.Close();
                    Assert.Matches("\\[Case insensitive names check\\]\n\\d+ Toggle = True", editor);
                }
            }
            finally
            {
                // Clicking the toggle again puts the preference back even when the host part
                // failed, so later tests see its earlier value.
                session.Run("click " + toggle);
            }
        }

        [Fact]
        public void BinderNotManualBindsByItselfWhenPlayStarts()
        {
            var session = OpenWithNewDatabase();
            var items = new BGMetaRow(BGRepo.I, "items");
            var row = items.NewEntity();
            row.Name = "row0";
            new BGFieldInt(items, "count")[row.Index] = 7;
            session.Run("show");
            session.Click("Save repo");
            session.Run("inspect BGDataBinderTemplateGo");
            // The test component goes on the newest binder template object; its title field is
            // what the binding fills.
            var target = UnityEngine.Object.FindObjectsOfType<BGDataBinderTemplateGo>().Last().gameObject.AddComponent<InspectorTests.InspectorTestTarget>();
            session.Run("show");
            session.Run("click " + (session.Index("Bindings") + 1));
            session.Run("choose 1");
            // {items.count.row0} names field count of the row named row0, so with 7 stored the
            // title should read "Count: 7".
            session.Run("set " + (session.Index("Live update") + 1) + " Count: {items.count.row0}");
            session.Run("play");
            // The title is read after stop, so the value bound when play started must still be on
            // the component.
            session.Run("stop");
            Assert.Equal("Count: 7", target.title);
        }
    }
}
