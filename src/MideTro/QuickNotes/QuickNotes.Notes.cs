/*
 * Inserts a quick note into a form. The clicked menu item's text picks the first note of that name
 * from m_itemConfig. Its lines, joined by new lines, then replace the selection of the first
 * TextBox found in the form that holds m_btnShowQNItems.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace MideTro.QuickNotes
{
    public partial class QuickNotes
    {
        private static void InitializeInstance(QuickNotes plugin)
        {
        }

        /// <summary>
        /// Puts the chosen note's lines into the text box of the window whose button was pressed.
        /// </summary>
        private void addQuickNote(object sender, EventArgs e)
        {
            string name = ((ToolStripItem)sender).Text;
            NoteItem note = m_itemConfig.Notes.FirstOrDefault(n => n.Name == name);
            TextBox box = FindTextBox(m_btnShowQNItems.FindForm());
            if (note != null && box != null)
            {
                box.SelectedText = string.Join(Environment.NewLine, note.NoteValues);
            }
        }

        private static TextBox FindTextBox(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                // Depth first: a container's nested text boxes come before its later siblings, so
                // the first box in Controls order wins.
                TextBox box = control as TextBox ?? FindTextBox(control);
                if (box != null)
                {
                    return box;
                }
            }
            return null;
        }
    }
}
