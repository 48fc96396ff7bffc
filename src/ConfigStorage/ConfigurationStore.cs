/*
 * Stores a ConfigurationItem as JSON in a file whose path is built at construction. Load returns
 * null when the file is absent, otherwise reads and deserializes it. Save serializes, deletes any
 * old file, writes a fresh one and returns true. Both rethrow any failure wrapped in a new
 * exception whose message is a resource text followed by the inner message.
 */
using System;
using System.IO;
using System.Text;
using MideTro.AddressGlobal;
using Newtonsoft.Json;

namespace ConfigStorage;
internal class ConfigurationStore
{
    private static string ConfigFolder;
    public static string DefaultFileName;
    public string FilePath = "";

    static ConfigurationStore()
    {
        ConfigFolder = "";
        DefaultFileName = "settings.as";
    }

    public ConfigurationStore(string ConfigFilePath)
    {
        // ConfigFolder is static, so each new store overwrites it for all instances. The path is
        // plain concatenation, so "C:\cfg\" yields "C:\cfg\settings.as".
        ConfigFolder = ConfigFilePath;
        FilePath = ConfigFolder + DefaultFileName;
    }

    private static string GetStoreResourceString(int id) => e.ResourceProvider.pf(id);

    public ConfigurationItem Load()
    {
        try
        {
            if (!File.Exists(FilePath))
            {
                return null;
            }
            string text = "";
            string line;
            using (StreamReader reader = new StreamReader(FilePath, Encoding.Default))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    // Line breaks are dropped, which JSON tolerates because whitespace between
                    // tokens is optional.
                    text += line;
                }
            }
            return JsonConvert.DeserializeObject<ConfigurationItem>(text);
        }
        catch (Exception ex)
        {
            throw new Exception(GetStoreResourceString(3738) + ex.Message, ex);
        }
    }

    public bool Save(ConfigurationItem myConfig)
    {
        try
        {
            string val = JsonConvert.SerializeObject(myConfig);
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
            using (TextWriter textWriter = File.CreateText(FilePath))
            {
                textWriter.Write(val);
            }
            return true;
        }
        catch (Exception ex)
        {
            throw new Exception(GetStoreResourceString(3818) + ex.Message, ex);
        }
    }
}
