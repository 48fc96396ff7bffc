using System.Windows.Forms;
using Act.UI;

namespace MideTro.Plugin
{
    /// <summary>
    /// What the host asks of each sub-plug-in. The host sets ActApp and then calls OnActLogon on
    /// every logon; SetupForm shows ConfigurationInterface and calls OnSave.
    /// </summary>
    public interface CPlugin
    {
        ActApplication ActApp { get; set; }

        string Name { get; }

        string Description { get; }

        string Author { get; }

        string Version { get; }

        /// <summary>The plug-in's settings page, or null when the user may not change them.</summary>
        UserControl ConfigurationInterface { get; }

        /// <summary>Saves the settings page; false keeps the setup dialog open.</summary>
        bool OnSave();

        void Dispose();

        void InitializeUI();

        void OnActLogon();
    }
}
