using System.IO;
using App.Models;
using Newtonsoft.Json;

namespace App.Storage
{
    /// <summary>
    /// Saves and loads the Title Changer's settings as JSON in one file.
    /// </summary>
    public class JsonFileStore
    {
        private readonly string filePath;

        public JsonFileStore(string filePath)
        {
            this.filePath = filePath.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Returns null when nothing has been saved yet.
        /// </summary>
        public object Load()
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<AppConfig>(File.ReadAllText(filePath));
        }

        /// <summary>
        /// Makes the file's folder when it is missing.
        /// </summary>
        public void Save(AppConfig config)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, JsonConvert.SerializeObject(config));
        }
    }
}
