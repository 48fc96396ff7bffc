using System.Collections;
using MideTro.Plugin;

namespace MideTro.Host.Structures
{
    /// <summary>
    /// A plug-in found in the plug-ins folder: the file it came from and its instance.
    /// </summary>
    public class AvailablePlugin
    {
        public string AssemblyPath { get; set; }

        public CPlugin Instance { get; set; }
    }

    public class AvailablePlugins : CollectionBase
    {
        public void Add(AvailablePlugin plugin)
        {
            List.Add(plugin);
        }
    }
}
