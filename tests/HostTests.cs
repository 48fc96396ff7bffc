using Act.UI.Core;
using MideTro.Host;
using Xunit;

namespace MideTro.Tests
{
    public class HostTests
    {
        [Fact]
        public void LogonWithoutLicenceMakesTheTopLevelMenuAndStopsBeforePluginDiscovery()
        {
            using var host = new TestHost();
            Private.Set(typeof(MainClass), "pluginServices", null);
            new MainClass().OnLoad(host.App);

            host.LogOn();

            CommandBarControl root = host.App.Explorer.CommandBarCollection["rm(1410)"].ControlCollection["rm(1704)"];
            Assert.Equal("rm(1564)", root.Text);
            Assert.Null(Private.Get<PluginServices>(typeof(MainClass), "pluginServices"));
        }
    }
}
