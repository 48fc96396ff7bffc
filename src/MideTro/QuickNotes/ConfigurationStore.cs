using System.IO;
using Newtonsoft.Json;

namespace MideTro.QuickNotes
{
    /// <summary>
    /// Saves and loads the quick notes as JSON in the folder it is given.
    /// </summary>
    public class ConfigurationStore
    {
        public const string FileName = "QuickNotes.json";

        private readonly string filePath;

        /// <summary>
        /// The folder must end with a separator; the file name is appended to it.
        /// </summary>
        public ConfigurationStore(string folder)
        {
            filePath = folder + FileName;
        }

        /// <summary>
        /// Returns null when no notes have been saved.
        /// </summary>
        public object getConfig()
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<ConfigurationItem>(File.ReadAllText(filePath));
        }

        public void saveConfig(ConfigurationItem item)
        {
            File.WriteAllText(filePath, JsonConvert.SerializeObject(item, Formatting.Indented));
        }
    }
}
