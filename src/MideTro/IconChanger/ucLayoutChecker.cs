using System.Drawing;
using System.Windows.Forms;

namespace MideTro.IconChanger
{
    /// <summary>
    /// The Layout Manager's settings page: a checked box means "ask before switching" for that
    /// view.
    /// </summary>
    public class ucLayoutChecker : UserControl
    {
        public CheckBox ckbContact;
        public CheckBox ckbGroup;
        public CheckBox ckbCompany;
        public CheckBox ckbOpportunity;

        public ucLayoutChecker()
        {
            ckbContact = AddBox("ckbContact", "Ask to switch the contact layout", 0);
            ckbGroup = AddBox("ckbGroup", "Ask to switch the group layout", 1);
            ckbCompany = AddBox("ckbCompany", "Ask to switch the company layout", 2);
            ckbOpportunity = AddBox("ckbOpportunity", "Ask to switch the opportunity layout", 3);
            Name = "ucLayoutChecker";
            Size = new Size(300, 110);
        }

        private CheckBox AddBox(string name, string text, int row)
        {
            CheckBox box = new CheckBox { Name = name, Text = text, Checked = true, AutoSize = true, Location = new Point(12, 10 + row * 24) };
            Controls.Add(box);
            return box;
        }
    }
}
