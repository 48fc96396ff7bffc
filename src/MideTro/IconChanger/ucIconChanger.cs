using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MideTro.IconChanger
{
    /// <summary>
    /// This user control is initialized once by the plugin's constructor and is returned by the plugin.ConfigurationInterface property.
    /// </summary>
    [ComVisible(false)]
    partial class ucIconChanger : UserControl
    {

        /// <summary>
        /// Created once, so the page keeps its values between visits to the settings.
        /// </summary>
        public ucIconChanger()
        {
            this.InitializeComponent();
        }
    }
}
