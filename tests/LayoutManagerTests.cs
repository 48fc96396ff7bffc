/*
 * Exercises the LayoutManager plug-in against a TestHost by seeding layouts per LayoutType,
 * changing views and answering the plug-in's prompt through Ask's timer. The constructor logs the
 * host on and turns the licence on before every test, so a test that needs it off switches it
 * itself. settings points at the JSON file the plug-in writes under the host folder's CommonData.
 * LogOn builds a new plug-in each call, which lets a test check what a fresh logon loads back from
 * saved settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.UI.Designer.Layout;
using Act.UI.LayoutDesigner;
using MideTro.IconChanger;
using Xunit;

namespace MideTro.Tests
{
    public class LayoutManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test gets its own host, and
        /// Dispose releases it.
        /// </summary>
        private readonly TestHost host = new TestHost();
        private readonly UILayoutDesignerManager layouts;
        private readonly string settings;

        public LayoutManagerTests()
        {
            layouts = host.App.UILayoutDesignerManager;
            // Tests check that this file stays absent when no box is ticked, and one test turns
            // this path into a directory so that saving fails.
            settings = Path.Combine(host.Folder, "CommonData", "LayoutManager.JSON");
            host.LogOn();
            Licence.Set(true);
        }

        public void Dispose() => host.Dispose();

        [Fact]
        public void AViewChangeAsksOnceBehindTheLicenceAndYesSwitchesToTheFirstPrefixedLayout()
        {
            // Two prefixed contact layouts are added so the test can show that Yes picks the one
            // added first.
            AddLayouts(LayoutType.Contact, "Standard", "jq(0) Sales", "jq(0) Service");
            // While the licence is off, a freshly logged-on plug-in shows no prompt even though a
            // prefixed contact layout exists.
            Licence.Set(false);
            LogOn();
            Assert.Empty(Ask(() => host.App.ShowView("jq(728) Detail"), false, "Yes"));
            Licence.Set(true);
            // OnActLogon runs once inside LogOn and again on the next line, and the next view
            // change still shows exactly one prompt.
            LayoutManager plugin = LogOn();
            plugin.OnActLogon();

            List<string> asked = Ask(() => host.App.ShowView("jq(728) Detail"), false, "Yes");

            Assert.Equal("Layout Manager: jq(280)", Assert.Single(asked));
            // Yes moved the contact layout to the first prefixed layout added, not the later one.
            Assert.Equal("jq(0) Sales", layouts.GetCurrentLayout(LayoutType.Contact).layoutName);
            // The same view is shown again without a second prompt.
            Assert.Empty(Ask(() => host.App.ShowView("jq(728) Detail"), false, "Yes"));
            // With the never-ask box unticked, answering Yes writes no settings file.
            Assert.False(File.Exists(settings));
        }

        [Fact]
        public void NeverAskAgainIsSavedForTheTypeEvenOnNoAndThatTypeIsNotAskedAgain()
        {
            AddLayouts(LayoutType.Contact, "Standard", "jq(0) Sales");
            AddLayouts(LayoutType.Group, "Groups", "jq(0) Groups");
            AddLayouts(LayoutType.Company, "Companies");
            LogOn();

            // The never-ask box is ticked and No is clicked, so the flag must be saved even though
            // the layout is not switched.
            Assert.Single(Ask(() => host.App.ShowView("jq(804) List"), true, "No"));

            // No leaves the group layout on the unprefixed one it started with.
            Assert.Equal("Groups", layouts.GetCurrentLayout(LayoutType.Group).layoutName);
            Assert.Contains("\"DontAskForLayoutChangeGroup\":true", File.ReadAllText(settings));
            Assert.Empty(Ask(() => host.App.ShowView("jq(804) List"), false, "Yes"));
            // Company has no prefixed layout of its own yet is still asked once, while the next
            // test shows that without a prefixed contact layout nothing is asked.
            Assert.Single(Ask(() => host.App.ShowView("Company Detail"), false, "No"));
            // A new logon reads the saved flag back, and the group box shows as unticked.
            Assert.False(((CheckBox)LogOn().ConfigurationInterface.Controls["ckbGroup"]).Checked);
        }

        [Fact]
        public void WithoutAPrefixedContactLayoutNoViewIsAsked()
        {
            AddLayouts(LayoutType.Contact, "Standard");
            AddLayouts(LayoutType.Company, "Companies", "jq(0) Companies");
            LogOn();

            Assert.Empty(Ask(() => host.App.ShowView("Company Detail"), false, "Yes"));
            Assert.Equal("Companies", layouts.GetCurrentLayout(LayoutType.Company).layoutName);
        }

        [Fact]
        public void OnSaveSavesTheFourBoxesAndAFailedSaveIsReported()
        {
            LayoutManager plugin = LogOn();
            UserControl page = plugin.ConfigurationInterface;
            ((CheckBox)page.Controls["ckbCompany"]).Checked = false;
            ((CheckBox)page.Controls["ckbOpportunity"]).Checked = false;

            // OnSave shows one dialog, which is answered OK, and returns true.
            Dialogs.Answer(() => Assert.True(plugin.OnSave()), "OK");

            UserControl loaded = LogOn().ConfigurationInterface;
            // The four boxes are compared in this order after a fresh logon has loaded the saved
            // file.
            Assert.Equal(new[] { true, true, false, false }, new[] { "ckbContact", "ckbGroup", "ckbCompany", "ckbOpportunity" }.Select(n => ((CheckBox)loaded.Controls[n]).Checked));

            File.Delete(settings);
            // A directory now sits at the file's path, so the next write fails.
            Directory.CreateDirectory(settings);
            bool saved = true;
            List<string> seen = Dialogs.Answer(() => saved = plugin.OnSave(), "OK");
            Assert.False(saved);
            // The failure surfaces as one dialog whose text begins with this prefix, and OnSave
            // returns false.
            Assert.StartsWith("MideTro Layout Checker: Failed to save configuration: File write error: ", Assert.Single(seen));
        }

        private LayoutManager LogOn()
        {
            // ActApp is set before OnActLogon, because logon works against the host application.
            var plugin = new LayoutManager { ActApp = host.App };
            plugin.OnActLogon();
            return plugin;
        }

        private void AddLayouts(LayoutType type, params string[] names)
        {
            foreach (string name in names)
            {
                layouts.AddLayout(type, name);
            }
        }

        /// <summary>Runs the action, answering each ask dialog with the box set as given and the button clicked.</summary>
        private static List<string> Ask(Action action, bool neverAsk, string button)
        {
            var seen = new List<string>();
            // A WinForms timer ticks on the UI thread, so it keeps firing inside the modal loop of
            // a dialog opened by the action; the using block stops it once the action returns.
            using var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot, because a button click closes the dialog and changes
                // OpenForms while the loop runs.
                foreach (LayoutCheckMessageBox box in Application.OpenForms.OfType<LayoutCheckMessageBox>().Where(f => f.Visible).ToList())
                {
                    ((CheckBox)box.Controls["ckbNeverAskAgain"]).Checked = neverAsk;
                    // Each entry is "title: message", and tests compare these entries; the list
                    // stays empty when no dialog opened.
                    seen.Add(box.Text + ": " + box.Controls["lblMessage"].Text);
                    ((Button)box.Controls[button == "Yes" ? "btnYes" : "btnNo"]).PerformClick();
                }
            };
            timer.Start();
            action();
            return seen;
        }
    }
}
