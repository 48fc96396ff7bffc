using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MideTro.Host.Structures;
using MideTro.Plugin;
using MideTro.Resources;

namespace MideTro.Host
{
    /// <summary>
    /// Lists the plug-ins and shows the chosen one's settings page in a panel placed directly on
    /// the form. Save calls OnSave on every plug-in whose page was shown and closes only when all
    /// of them succeed.
    /// </summary>
    public class SetupForm : Form
    {
        private readonly ListBox lstPlugins;
        private readonly Panel pnlPage;
        /// <summary>
        /// Holds each plug-in whose page has been shown, once each, in the order first shown. Only
        /// these get OnSave.
        /// </summary>
        private readonly List<CPlugin> shownPlugins = new List<CPlugin>();
        private PluginServices services;

        public SetupForm()
        {
            // DisplayMember shows each plug-in's Name property in the list.
            lstPlugins = new ListBox { Name = "lstPlugins", Location = new Point(12, 12), Size = new Size(180, 420), DisplayMember = "Name" };
            lstPlugins.SelectedIndexChanged += lstPlugins_SelectedIndexChanged;
            pnlPage = new Panel { Name = "pnlPage", Location = new Point(200, 12), Size = new Size(660, 440), AutoScroll = true };
            Button btnSave = new Button { Name = "btnSave", Text = "Save", Location = new Point(704, 460) };
            btnSave.Click += btnSave_Click;
            // Cancel closes through its DialogResult without calling any OnSave.
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(785, 460) };
            Controls.AddRange(new Control[] { lstPlugins, pnlPage, btnSave, btnCancel });
            CancelButton = btnCancel;
            ClientSize = new Size(872, 495);
            StartPosition = FormStartPosition.CenterParent;
            Text = Strings.GetLabel();
        }

        /// <summary>
        /// The plug-ins to list; null when discovery never succeeded.
        /// </summary>
        public PluginServices Services
        {
            get { return services; }
            set
            {
                services = value;
                lstPlugins.Items.Clear();
                if (services != null)
                {
                    foreach (AvailablePlugin plugin in services.AvailablePlugins)
                    {
                        lstPlugins.Items.Add(plugin.Instance);
                    }
                }
            }
        }

        private void lstPlugins_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The previous page is removed first, so the panel holds one page at a time. Clear
            // does not dispose it, so the same page can be added again later.
            pnlPage.Controls.Clear();
            CPlugin plugin = lstPlugins.SelectedItem as CPlugin;
            // A plug-in that returns no page leaves the panel empty and is never added to
            // shownPlugins, so it is not asked to save.
            UserControl page = plugin == null ? null : plugin.ConfigurationInterface;
            if (page == null)
            {
                return;
            }
            page.Location = new Point(0, 0);
            pnlPage.Controls.Add(page);
            if (!shownPlugins.Contains(plugin))
            {
                shownPlugins.Add(plugin);
            }
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            bool saved = true;
            foreach (CPlugin plugin in shownPlugins)
            {
                // The non-short-circuit &= still calls OnSave on every shown plug-in after one
                // returns false.
                saved &= plugin.OnSave();
            }
            // If any save fails the form stays open, and the next Save calls every shown plug-in
            // again.
            if (saved)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
