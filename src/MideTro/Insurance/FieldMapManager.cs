using System.IO;
using Newtonsoft.Json;

namespace MideTro.Insurance
{
    /// <summary>
    /// Reads and writes an ImportMap as a JSON file.
    /// </summary>
    public class FieldMapManager
    {
        public ImportMap LoadConfig(string path)
        {
            return JsonConvert.DeserializeObject<ImportMap>(File.ReadAllText(path));
        }

        public void SaveConfig(ImportMap map, string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(map, Formatting.Indented));
        }
    }
}
