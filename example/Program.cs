using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Act.UI;
using MideTro.Controls;
using MideTro.Host;

namespace MideTro.Example
{
    /// <summary>
    /// Does Act!'s part: opens the stand-in Act! window over the demo database, places the address
    /// label dropdown on its layout, loads MideTro's host plug-in and logs the administrator on.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            DemoDatabase demo = new DemoDatabase(Path.Combine(Path.GetTempPath(), "MideTroDemo"));
            ActApplication act = new ActApplication(demo.Framework);
            act.LayoutPanel.Controls.Add(new Label { Text = "Address label:", Location = new Point(20, 23), AutoSize = true });
            act.LayoutPanel.Controls.Add(new MideTroAddressLabelDropdown { Location = new Point(120, 20), Width = 200 });
            new MainClass().OnLoad(act);
            act.Shown += (sender, e) => act.LogOn(demo.Administrator);
            Application.Run(act);
        }
    }
}
