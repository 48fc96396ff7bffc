using Newtonsoft.Json;

namespace App.Models
{
    /// <summary>
    /// The Title Changer's settings: the window title and the Home group's caption.
    /// </summary>
    public class AppConfig
    {
        [JsonProperty]
        private string title;

        [JsonProperty]
        private string label;

        public string GetTitle()
        {
            return title;
        }

        public void SetTitle(string value)
        {
            title = value;
        }

        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
        }
    }
}
