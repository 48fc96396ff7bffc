using System.IO;
using MideTro.IconChanger;
using Newtonsoft.Json;

namespace MideTro.Plugin
{
    /// <summary>
    /// Saves and loads the Icon Changer settings as JSON in the folder it is given.
    /// </summary>
    public class CConfiguration
    {
        public const string FileName = "IconChanger.json";

        private readonly string filePath;

        /// <summary>
        /// The folder must end with a separator; the file name is appended to it.
        /// </summary>
        public CConfiguration(string folder)
        {
            filePath = folder + FileName;
        }

        public void SaveConfigurationItem(ConfigurationItem item)
        {
            File.WriteAllText(filePath, JsonConvert.SerializeObject(item));
        }

        /// <summary>
        /// Returns null when nothing has been saved yet.
        /// </summary>
        public object LoadConfigurationItem()
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<ConfigurationItem>(File.ReadAllText(filePath));
        }
    }
}
