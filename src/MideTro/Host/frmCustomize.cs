using System.Drawing;
using System.Windows.Forms;
using Act.UI;
using MideTro.Host.Structures;
using MideTro.Resources;

namespace MideTro.Host
{
    /// <summary>
    /// Lists the plug-ins with their name, version, author and description. When discovery never
    /// succeeded, the services instance is replaced by a new scan of the plug-ins folder.
    /// </summary>
    public class frmCustomize : Form
    {
        public frmCustomize(ref PluginServices services)
        {
            if (services == null)
            {
                services = new PluginServices(ActApplication.Instance);
                services.FindPlugins();
            }
            ListView lvPlugins = new ListView { Name = "lvPlugins", View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
            lvPlugins.Columns.Add("Name", 150);
            lvPlugins.Columns.Add("Version", 70);
            lvPlugins.Columns.Add("Author", 150);
            lvPlugins.Columns.Add("Description", 400);
            foreach (AvailablePlugin plugin in services.AvailablePlugins)
            {
                lvPlugins.Items.Add(new ListViewItem(new[] { plugin.Instance.Name, plugin.Instance.Version, plugin.Instance.Author, plugin.Instance.Description }));
            }
            Controls.Add(lvPlugins);
            ClientSize = new Size(780, 300);
            StartPosition = FormStartPosition.CenterParent;
            Text = Strings.GetLabel();
        }
    }
}
