/*
 * Drives MainClass and PluginServices: logon with and without a licence, logoff, the About, Setup
 * and Customize dialogs, and loading plug-ins from a file. MainClass keeps pluginServices and
 * majorVersion as static fields, so tests reset them through Private before acting and read them
 * back afterwards. InDialog runs a call that opens a modal form and does work inside it from a
 * timer tick. TestPlugin counts OnSave calls and returns a chosen result, and FailingPlugin throws
 * from its constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using Act.UI;
using Act.UI.Core;
using MideTro.Host;
using MideTro.Host.Structures;
using MideTro.Plugin;
using Xunit;

namespace MideTro.Tests
{
    public class HostTests
    {
        [Fact]
        public void LogonWithoutLicenceMakesTheTopLevelMenuAndStopsBeforePluginDiscovery()
        {
            using var host = new TestHost();
            // A value left by an earlier test would hide whether this logon ran plug-in discovery,
            // so the static field starts null.
            Private.Set(typeof(MainClass), "pluginServices", null);
            new MainClass().OnLoad(host.App);

            host.LogOn();

            // The menu is found by the command bar key and then the control key; its text must be
            // the rm(1564) string.
            CommandBarControl root = host.App.Explorer.CommandBarCollection["rm(1410)"].ControlCollection["rm(1704)"];
            Assert.Equal("rm(1564)", root.Text);
            // Without a licence the logon ends before discovery, so no PluginServices is made.
            Assert.Null(Private.Get<PluginServices>(typeof(MainClass), "pluginServices"));
        }

        [Fact]
        public void LicensedLogonMakesTheDataFolderParsesTheVersionScansForPluginsAndWatchesViewChanges()
        {
            using var host = new TestHost();
            string folder = AppDomain.CurrentDomain.BaseDirectory + "rm(1264)";
            // Deleting the folder first means that its existence after logon shows the logon made
            // it.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            Private.Set(typeof(MainClass), "pluginServices", null);
            Private.Set(typeof(MainClass), "majorVersion", 0);
            Licence.Set(true);
            new MainClass().OnLoad(host.App);

            host.LogOn();

            Assert.True(Directory.Exists(folder));
            // Mono's Control.ProductVersion reads no version attribute of the stand-in: "1.0.0.0".
            Assert.Equal(host.App.ProductVersion.Split('.')[0], Private.Get<int>(typeof(MainClass), "majorVersion").ToString());
            Assert.NotNull(Private.Get<PluginServices>(typeof(MainClass), "pluginServices"));
            // Reads the private CurrentViewChanged delegate and checks that one of its handlers is
            // a method named OnCurrentViewChanged.
            Assert.Contains(Private.Get<EventHandler>(host.App, "CurrentViewChanged").GetInvocationList(), d => d.Method.Name == "OnCurrentViewChanged");
        }

        [Fact]
        public void LogoffRemovesTheTopLevelMenu()
        {
            using var host = new TestHost();
            new MainClass().OnLoad(host.App);
            host.LogOn();

            host.App.LogOff();

            // The same lookup that finds the menu after logon finds nothing once the app logs off.
            Assert.Null(host.App.Explorer.CommandBarCollection["rm(1410)"].ControlCollection["rm(1704)"]);
        }

        [Fact]
        public void AboutShowsTheProductStrings()
        {
            using var host = new TestHost();
            string[] lines = null;

            // ShowAbout is called by reflection with an empty argument, and inside the dialog the
            // texts of all its labels are collected.
            InDialog(() => Private.Call(new MainClass(), "ShowAbout", ""), form => lines = Dialogs.Find<System.Windows.Forms.Label>(form).Select(l => l.Text).ToArray());

            Assert.Equal(new[] { "rm(1644)", "rm(104)", "rm(1704)", "rm(1606)", "rm(1740)", "rm(1760)" }, lines);
        }

        [Fact]
        public void SetupShowsTheChosenPageOnTheFormAndSavesTheShownPagesClosingOnlyWhenAllSucceed()
        {
            using var host = new TestHost();
            // refusing returns false from OnSave until Saves is set; unseen is listed but never
            // selected, so its page is never shown.
            TestPlugin refusing = new TestPlugin { Name = "Refusing", Saves = false }, unseen = new TestPlugin { Name = "Unseen" };
            Private.Set(typeof(MainClass), "pluginServices", Services(host, refusing, unseen));
            var listed = new List<string>();
            bool openAfterRefusal = false;

            InDialog(() => Private.Call(new MainClass(), "ShowSetup", ""), form =>
            {
                ListBox list = Dialogs.Find<ListBox>(form).Single(c => c.Name == "lstPlugins");
                listed.AddRange(list.Items.Cast<object>().Select(list.GetItemText));
                // Selecting the first row shows refusing's page, and its grandparent being the
                // form shows that the page is hosted on the setup form itself.
                list.SelectedIndex = 0;
                Assert.Same(form, refusing.Page.Parent.Parent);
                Button save = Dialogs.Find<Button>(form).Single(c => c.Name == "btnSave");
                save.PerformClick();
                // The first click gets false from refusing, so the form must not close with OK.
                openAfterRefusal = form.DialogResult != DialogResult.OK;
                refusing.Saves = true;
                save.PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            });

            Assert.Equal(new[] { "Refusing", "Unseen" }, listed);
            Assert.True(openAfterRefusal);
            // refusing was saved once per click, 2 times, and unseen 0 times, so only pages that
            // were shown get saved.
            Assert.Equal((2, 0), (refusing.Saved, unseen.Saved));
        }

        [Fact]
        public void CustomizeListsThePluginsAndScansAgainWhenDiscoveryNeverRan()
        {
            using var host = new TestHost();
            var plugin = new TitleChanger();
            Private.Set(typeof(MainClass), "pluginServices", Services(host, plugin));
            string[] row = null;

            InDialog(() => Private.Call(new MainClass(), "ShowCustomize", ""),
                form => row = Dialogs.Find<ListView>(form).Single().Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
            // With the static services cleared, opening Customize again must scan and set them
            // anew.
            Private.Set(typeof(MainClass), "pluginServices", null);
            InDialog(() => Private.Call(new MainClass(), "ShowCustomize", ""), form => { });

            Assert.Equal(new[] { plugin.Name, plugin.Version, plugin.Author, plugin.Description }, row);
            Assert.NotNull(Private.Get<PluginServices>(typeof(MainClass), "pluginServices"));
        }

        [Fact]
        public void PluginFileSkipsANonAssemblyAndATypeWhoseDependencyIsMissingAndReportsATypeThatFailsToCreateWhileTheRestLoad()
        {
            using var host = new TestHost();
            var services = new PluginServices(host.App);
            // The text file is not an assembly; after both calls only one plug-in is loaded, so
            // this file adds none.
            string text = Path.Combine(host.Folder, "notes.txt");
            File.WriteAllText(text, "not an assembly");
            string dll = WritePluginAssembly(host.Folder);

            Private.Call(services, "AddPluginsFromFile", text);
            List<string> messages = Dialogs.Answer(() => Private.Call(services, "AddPluginsFromFile", dll), "OK");

            // Only EmittedFailingPlugin's constructor is reported, with its cannot start text;
            // NeedsAbsent is skipped without a message.
            Assert.StartsWith("rm(1564): rm(1516)", Assert.Single(messages));
            Assert.Contains("cannot start", messages[0]);
            // Exactly one plug-in loads: the emitted TestPlugin subclass, bound to the host app
            // and recording the path of the file it came from.
            AvailablePlugin loaded = Assert.Single(services.AvailablePlugins.Cast<AvailablePlugin>());
            Assert.Equal(("EmittedTestPlugin", dll, host.App), (loaded.Instance.GetType().Name, loaded.AssemblyPath, loaded.Instance.ActApp));
        }

        /// <summary>
        /// Writes a plug-in assembly whose marker interface carries the hidden name the host looks
        /// for (no C# name can): a type whose base lies in an assembly that is not there, a type
        /// that throws while it is made, then one that loads.
        /// </summary>
        private static string WritePluginAssembly(string folder)
        {
            // A fresh Guid in each name keeps these assemblies from clashing with ones defined by
            // earlier runs in the same domain.
            var missing = new AssemblyName("Missing" + Guid.NewGuid().ToString("N"));
            // This assembly is only defined and never saved, so when the plug-in file is loaded,
            // the base type of NeedsAbsent cannot be resolved.
            Type absent = AppDomain.CurrentDomain.DefineDynamicAssembly(missing, AssemblyBuilderAccess.Save, folder)
                .DefineDynamicModule(missing.Name, missing.Name + ".dll").DefineType("Absent", TypeAttributes.Public).CreateType();
            var name = new AssemblyName("Plugins" + Guid.NewGuid().ToString("N"));
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
            ModuleBuilder module = assembly.DefineDynamicModule(name.Name, name.Name + ".dll");
            module.DefineType("NeedsAbsent", TypeAttributes.Public, absent).CreateType();
            // Both emitted plug-in types implement this interface, which lives in the same module.
            Type marker = module.DefineType("rm(1462)", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract).CreateType();
            foreach (Type baseType in new[] { typeof(FailingPlugin), typeof(TestPlugin) })
            {
                TypeBuilder type = module.DefineType("Emitted" + baseType.Name, TypeAttributes.Public, baseType, new[] { marker });
                // The default constructor calls the base one, so EmittedFailingPlugin throws as it
                // is made.
                type.DefineDefaultConstructor(MethodAttributes.Public);
                type.CreateType();
            }
            assembly.Save(name.Name + ".dll");
            return Path.Combine(folder, name.Name + ".dll");
        }

        /// <summary>
        /// Wraps ready-made instances in AvailablePlugin entries with no assembly path, in the
        /// order given, so the dialogs list them as passed.
        /// </summary>
        private static PluginServices Services(TestHost host, params CPlugin[] plugins)
        {
            var services = new PluginServices(host.App);
            foreach (CPlugin plugin in plugins)
            {
                services.AvailablePlugins.Add(new AvailablePlugin { Instance = plugin });
            }
            return services;
        }

        /// <summary>Runs the action and does the work in the first modal form it opens, then closes that form.</summary>
        private static void InDialog(Action action, Action<Form> work)
        {
            Exception failure = null;
            // This is the Windows Forms timer, whose Tick runs on the UI thread while the modal
            // form pumps messages, so the work reaches the dialog while action is blocked.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (form != null)
                {
                    // Stopping first makes the work run only once, even if it takes longer than
                    // the interval.
                    timer.Stop();
                    try
                    {
                        work(form);
                    }
                    catch (Exception ex)
                    {
                        // An exception thrown from Tick would escape inside the message loop, so
                        // it is kept and rethrown after action returns.
                        failure = ex;
                    }
                    // Closing the form ends the modal loop so that action can return.
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            if (failure != null)
            {
                throw new Exception("In the dialog", failure);
            }
        }
    }

    public class TestPlugin : CPlugin
    {
        /// <summary>
        /// Page is returned as the configuration page, so the Setup test can find where the form
        /// places it.
        /// </summary>
        public readonly UserControl Page = new UserControl();
        public bool Saves = true;
        /// <summary>
        /// Saved counts OnSave calls, and Saves is what each call returns.
        /// </summary>
        public int Saved;

        public ActApplication ActApp { get; set; }
        public string Name { get; set; } = "Test";
        public string Description => "";
        public string Author => "";
        public string Version => "";
        public UserControl ConfigurationInterface => Page;

        public bool OnSave()
        {
            Saved++;
            return Saves;
        }

        public void Dispose()
        {
        }

        public void InitializeUI()
        {
        }

        public void OnActLogon()
        {
        }
    }

    public class FailingPlugin : TestPlugin
    {
        /// <summary>
        /// Throws on every construction; the host's report is checked to contain this message text.
        /// </summary>
        public FailingPlugin() => throw new InvalidOperationException("cannot start");
    }
}
