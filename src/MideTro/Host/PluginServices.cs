/*
 * Finds plugin types in assemblies in a subfolder of the application's base directory, creates an
 * instance of each and keeps them in a list. FindPlugins empties the list and passes each file
 * with a matching extension to AddPluginsFromFile. ClosePlugins disposes every instance and
 * empties the list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Act.UI;
using MideTro.Host.Structures;
using MideTro.Plugin;
using MideTro.Resources;
using d;

namespace MideTro.Host
{
	public class PluginServices
	{
		private static ActApplication actApp;

		private AvailablePlugins availablePlugins;

		public AvailablePlugins AvailablePlugins
		{
			get
			{
				return availablePlugins;
			}
			set
			{
				availablePlugins = value;
			}
		}

		public PluginServices(ActApplication actApp)
		{
			// The field is static, so every instance shares the application from the most recent
			// constructor call.
			PluginServices.actApp = actApp;
			availablePlugins = new AvailablePlugins();
		}

		public void FindPlugins()
		{
			string pluginPath = AppDomain.CurrentDomain.BaseDirectory + ResourceStrings.rm(1264);
			// Clearing before the folder check means a missing folder leaves an empty list rather
			// than stale entries.
			availablePlugins.Clear();
			if (!Directory.Exists(pluginPath)) {
				return;
			}
			string[] allfiles = Directory.GetFiles(pluginPath);
			for (int i = 0; i < allfiles.Length; i++) {
				if (new FileInfo(allfiles[i]).Extension.Equals(ResourceStrings.rm(1450))) {
					AddPluginsFromFile(allfiles[i]);
				}
			}
		}

		public void ClosePlugins()
		{
			foreach (AvailablePlugin current in availablePlugins) {
				current.Instance.Dispose();
				current.Instance = null;
			}
			availablePlugins.Clear();
		}

		private void AddPluginsFromFile(string fileName)
		{
			Assembly assembly;
			try {
				assembly = Assembly.LoadFrom(fileName);
			} catch {
				return;
			}
			Type[] types;
			try {
				types = assembly.GetTypes();
			} catch (ReflectionTypeLoadException ex) {
				// Types that failed to load appear as null entries, so only the loaded types are
				// kept.
				types = Array.FindAll(ex.Types, t => t != null);
			}
			for (int j = 0; j < types.Length; j++) {
				Type type = types[j];
				try {
					if (type.IsPublic &&
						!type.IsAbstract &&
						type.GetInterface(ResourceStrings.rm(1462), true) != null) {
						AvailablePlugin availablePlugin = new AvailablePlugin();
						availablePlugin.AssemblyPath = fileName;
						// Needs a public parameterless constructor. If creation fails, the error
						// is shown and scanning continues with the next type.
						availablePlugin.Instance = (CPlugin)Activator.CreateInstance(assembly.GetType(type.ToString()));
						availablePlugin.Instance.ActApp = actApp;
						availablePlugins.Add(availablePlugin);
					}
				} catch (Exception ex) {
					MessageBox.Show(ResourceStrings.rm(1516) + ex.ToString(), Strings.GetLabel(),
						MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
	}
}
