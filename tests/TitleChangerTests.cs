/*
 * Drives the title plug-in against a temporary Act! host. Each test builds a TestHost, may first
 * write a settings file with Saved, and then logs on through the LogOn helper, which sets the
 * licence flag. It then checks the window title and the text of the Home button on the navigation
 * bar. Save only works on a plug-in returned by LogOn, because it edits that plug-in's
 * configuration page.
 */
using System.IO;
using App.Models;
using App.Storage;
using MideTro.Plugin;
using Xunit;

namespace MideTro.Tests
{
    public class TitleChangerTests
    {
        [Fact]
        public void SaveWritesTheSettingsSetsTheTitleAndRenamesHomeAndThePageShowsThemForAdministratorsOnly()
        {
            using var host = new TestHost();
            TitleChanger plugin = LogOn(host);

            Save(plugin, "Acme CRM", "Acme");

            Assert.True(File.Exists(SettingsFile(host)));
            Assert.Equal(("Acme CRM", "Acme"), (host.App.Text, Home(host)));
            // A second plug-in logged on afresh reads the saved file, so its page shows the stored
            // values.
            var page = (ucConfig)LogOn(host).ConfigurationInterface;
            Assert.Equal(("Acme CRM", "Acme"), (page.tbTitle.Text, page.tbCompanyName.Text));
            Save(plugin, "Acme CRM", "");
            Assert.Equal("Home", Home(host));
            // A user who is not an administrator gets no configuration page.
            host.LogOnStandardUser();
            Assert.Null(plugin.ConfigurationInterface);
        }

        [Fact]
        public void LicensedLogonAppliesTheSavedTitleKeepsItAndRenamesHomeOnTheNextViewChange()
        {
            using var host = new TestHost();
            Saved(host, "Acme CRM", "Acme");
            host.LogOn();
            // The licence flag is not set yet, so this logon leaves the default title alone.
            new TitleChanger { ActApp = host.App }.OnActLogon();
            Assert.Equal("Act!", host.App.Text);

            LogOn(host);
            Assert.Equal(("Acme CRM", "Home"), (host.App.Text, Home(host)));
            // The test changes the title and then switches view, which shows that the plug-in
            // reapplies the title and renames Home on a view change.
            host.App.Text = "Other";
            host.App.ShowView("Contacts");

            Assert.Equal(("Acme CRM", "Acme"), (host.App.Text, Home(host)));
        }

        [Fact]
        public void AnEmptySavedTitleRestoresTheOriginalTitle()
        {
            using var host = new TestHost();
            Saved(host, "Acme CRM", "");
            TitleChanger plugin = LogOn(host);

            Save(plugin, "", "");

            Assert.Equal("Act!", host.App.Text);
        }

        [Fact]
        public void LogoffRestoresTheOriginalTitleAndDetachesTheHandlers()
        {
            using var host = new TestHost();
            Saved(host, "Acme CRM", "Acme");
            LogOn(host);

            host.App.LogOff();
            Assert.Equal("Act!", host.App.Text);
            // After logoff the handlers are detached, so this view change leaves both the title
            // and Home unchanged.
            host.App.Text = "Other";
            host.App.ShowView("Contacts");

            Assert.Equal(("Other", "Home"), (host.App.Text, Home(host)));
        }

        /// <summary>Logs the administrator on behind the licence check and does the host's part for the plug-in.</summary>
        private static TitleChanger LogOn(TestHost host)
        {
            // TestHost.Dispose turns the licence off again, so every test starts without it.
            Licence.Set(true);
            host.LogOn();
            var plugin = new TitleChanger { ActApp = host.App };
            plugin.OnActLogon();
            return plugin;
        }

        private static void Save(TitleChanger plugin, string title, string label)
        {
            var page = (ucConfig)plugin.ConfigurationInterface;
            page.tbTitle.Text = title;
            page.tbCompanyName.Text = label;
            Assert.True(plugin.OnSave());
        }

        private static void Saved(TestHost host, string title, string label)
        {
            var config = new AppConfig();
            config.SetTitle(title);
            config.SetLabel(label);
            new JsonFileStore(SettingsFile(host)).Save(config);
        }

        /// <summary>
        /// The file sits under the host's own folder, so tests never share settings.
        /// </summary>
        private static string SettingsFile(TestHost host) => Path.Combine(host.Folder, "UserApplicationStore", "Plugins", "Title Changer.cfg");

        private static string Home(TestHost host) => host.App.Controls["NAVIGATIONBAR"].Controls["Home"].Text;
    }
}
