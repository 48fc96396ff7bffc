/*
 * Saves a ConfigurationItem as JSON in a single file and reads it back. The constructor fixes the
 * file path once, and Load and Save both use it. An empty argument picks LayoutManager.JSON in a
 * folder under the user's application-data directory, creating that folder if needed. Any other
 * string is used as given. Both methods wrap any failure in a new Exception whose inner exception
 * is the original error.
 */
using MideTro.IconChanger;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace Configuration
{
    internal class ConfigurationStore
    {
        #region Variables
        static string DefaultConfigFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MideTro");
        public static string FileName = "LayoutManager.JSON";
        public string FilePath;
        #endregion

        #region Constructors

        public ConfigurationStore(string aFilePath)
        {
            if (aFilePath == "")
            {
                if (!Directory.Exists(DefaultConfigFolder))
                    Directory.CreateDirectory(DefaultConfigFolder);
                FilePath = Path.Combine(DefaultConfigFolder, FileName);
            }
            else
            {
                FilePath = aFilePath;
            }
        }
        #endregion

        #region Load and save

        public ConfigurationItem Load()
        {
            // A missing file gives null rather than an error, so callers must treat null as
            // "nothing saved yet".
            if (!File.Exists(FilePath))
                return null;

            try
            {                
                var lRawJson = "";
                using (StreamReader sw = new StreamReader(FilePath, Encoding.Default))
                {
                    string line;
                    while ((line = sw.ReadLine()) != null)
                    {
                        // ReadLine strips line breaks, so the lines are joined with no separator;
                        // SerializeObject writes everything on one line by default, so this does
                        // not change the JSON.
                        lRawJson = lRawJson + line;
                    }
                }

                return Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigurationItem>(lRawJson);
            }
            catch (Exception error)
            {
                throw new Exception("File load error: "+error.Message, error);
            }
        }
        #endregion

        #region Save
        public bool Save(ConfigurationItem aConfig)
        {
            try
            {
                string lJsonList = JsonConvert.SerializeObject(aConfig);

                if (File.Exists(FilePath))
                    File.Delete(FilePath);
                using (TextWriter sw = File.CreateText(FilePath))
                {
                    sw.Write(lJsonList);
                }
                // Success returns true; a failure throws instead of returning false.
                return true;
            }
            catch (Exception error)
            {
                throw new Exception("File write error: " + error.Message, error);
            }
        }
        #endregion
    }
}
