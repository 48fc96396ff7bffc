/*
 * Tests the QuickNotes plug-in, which adds a button to history and activity windows and fills
 * their text from saved notes. LogOn keeps every plug-in it makes, so Dispose can remove each
 * plug-in's window manager from the application's message filters. The plug-in only notices new
 * windows while messages are pumped, so the tests wait in Pump, which has a time limit. Click
 * presses the added button and reads the plug-in's private menu by field name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MideTro.QuickNotes;
using Xunit;

namespace MideTro.Tests
{
    public class QuickNotesTests : IDisposable
    {
        private readonly TestHost host = new TestHost();
        /// <summary>
        /// Holds every plug-in the test created, including those from earlier logons in the same
        /// test.
        /// </summary>
        private readonly List<QuickNotes.QuickNotes> plugins = new List<QuickNotes.QuickNotes>();

        public QuickNotesTests()
        {
            host.LogOn();
        }

        /// <summary>Takes the plug-ins' window managers out of the application's message filters.</summary>
        public void Dispose()
        {
            // Private.Get reads the private field by name; plug-ins that never created a manager
            // give null and are skipped.
            foreach (WindowManager manager in plugins.Select(p => Private.Get<WindowManager>(p, "m_winMgr")).Where(m => m != null))
            {
                Application.RemoveMessageFilter(manager);
                Application.RemoveMessageFilter(manager);
            }
            host.Dispose();
        }

        [Fact]
        public void TheHistoryAndActivityWindowsGetTheButtonAtTheirTopRightOnlyBehindTheLicenceNotAButtonWithTheirTitle()
        {
            LogOn();
            Form before = host.App.OpenHistoryWindow();
            // The condition never turns true, so this waits the full 300 ms, giving the unlicensed
            // plug-in time to act before the check that no button appeared.
            Pump(() => false, 300);
            Assert.Empty(before.Controls.OfType<Button>());
            before.Dispose();

            Licence.Set(true);
            LogOn();
            // An unrelated form holds a button with the text "Activity"; the later checks show
            // that it is not treated as an activity window.
            using var other = new Form { Controls = { new Button { Text = "Activity" } } };
            other.Show();
            Pump(() => false, 300);
            Form history = host.App.OpenHistoryWindow();
            Form activity = host.App.OpenActivityWindow();
            // Waits until both windows have a button, for at most the default 3000 ms.
            Pump(() => history.Controls.OfType<Button>().Any() && activity.Controls.OfType<Button>().Any());

            // The two windows use different offsets, 120 from the history window's right edge and
            // 110 from the activity window's, both at the top.
            Assert.Equal(new System.Drawing.Point(history.Width - 120, 0), Assert.Single(history.Controls.OfType<Button>()).Location);
            Assert.Equal(new System.Drawing.Point(activity.Width - 110, 0), Assert.Single(activity.Controls.OfType<Button>()).Location);
        }

        [Fact]
        public void TheButtonListsTheSeededNotesOnceEachAndAChosenNoteFillsTheTextBox()
        {
            Licence.Set(true);
            QuickNotes.QuickNotes plugin = LogOn();
            Form history = host.App.OpenHistoryWindow();
            Pump(() => history.Controls.OfType<Button>().Any());

            ContextMenuStrip menu = Click(plugin, history);

            // The menu items match the seeded note names one for one, in order.
            Assert.Equal(ConfigurationItem.Seed().Notes.Select(n => n.Name), menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            // The third item's note fills txtRegarding, with its two lines joined by
            // Environment.NewLine.
            menu.Items[2].PerformClick();
            Assert.Equal("Meeting booked." + Environment.NewLine + "Confirmation sent.", history.Controls["txtRegarding"].Text);
        }

        [Fact]
        public void TheAdministratorsSettingsPageSavesTheNotesInTheMediaFolderForTheNextLogon()
        {
            Licence.Set(true);
            QuickNotes.QuickNotes plugin = LogOn();
            DataGridView grid = Dialogs.Find<DataGridView>(plugin.ConfigurationInterface).Single();
            grid.Rows[0].Cells[0].Value = "Sent quote";
            // The note is typed with a bare "\n" and comes back after saving and loading with
            // Environment.NewLine.
            grid.Rows[0].Cells[1].Value = "Quote sent.\nFollow up Friday.";

            Assert.True(plugin.OnSave());

            Assert.True(File.Exists(Path.Combine(host.Folder, "Media", "QuickNotes.json")));
            DataGridViewRow loaded = Dialogs.Find<DataGridView>(LogOn().ConfigurationInterface).Single().Rows[0];
            Assert.Equal(new[] { "Sent quote", "Quote sent." + Environment.NewLine + "Follow up Friday." }, loaded.Cells.Cast<DataGridViewCell>().Select(c => c.Value));

            // On the same plug-in, a standard user gets no settings page.
            host.LogOnStandardUser();
            Assert.Null(plugin.ConfigurationInterface);
        }

        private QuickNotes.QuickNotes LogOn()
        {
            var plugin = new QuickNotes.QuickNotes { ActApp = host.App };
            plugin.OnActLogon();
            plugins.Add(plugin);
            return plugin;
        }

        /// <summary>Runs the message loop, where WindowManager sees the windows, until done or the time is up.</summary>
        private static void Pump(Func<bool> done, int milliseconds = 3000)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                // The short sleep keeps the loop from spinning while it waits.
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Clicks the window's QuickNote button and returns the menu it shows.</summary>
        private static ContextMenuStrip Click(QuickNotes.QuickNotes plugin, Form window)
        {
            window.Controls.OfType<Button>().Single().PerformClick();
            ContextMenuStrip menu = Private.Get<ContextMenuStrip>(plugin, "m_ctxtMenuQNItems");
            // The menu is closed, and its items stay readable for the caller.
            menu.Close();
            return menu;
        }
    }
}
