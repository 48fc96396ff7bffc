using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MideTro.QuickNotes
{
    /// <summary>
    /// Edits the quick notes: one row a note, with its name and its lines.
    /// </summary>
    public class ucQuickNotesConfig : UserControl
    {
        private readonly DataGridView dgNotes;
        private ConfigurationItem config = new ConfigurationItem();

        public ucQuickNotesConfig()
        {
            dgNotes = new DataGridView { Name = "dgNotes", Dock = DockStyle.Fill, RowHeadersVisible = false };
            dgNotes.Columns.Add(new DataGridViewTextBoxColumn { Name = "colName", HeaderText = "Note", Width = 150 });
            dgNotes.Columns.Add(new DataGridViewTextBoxColumn { Name = "colLines", HeaderText = "Lines", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, DefaultCellStyle = { WrapMode = DataGridViewTriState.True } });
            dgNotes.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            Controls.Add(dgNotes);
            Name = "ucQuickNotesConfig";
            Size = new Size(450, 250);
        }

        /// <summary>
        /// Shows the item's notes; GetConfig writes the edits back into the same item.
        /// </summary>
        public void LoadConfig(ConfigurationItem item)
        {
            config = item;
            dgNotes.Rows.Clear();
            foreach (NoteItem note in item.Notes)
            {
                dgNotes.Rows.Add(note.Name, string.Join(Environment.NewLine, note.NoteValues));
            }
        }

        /// <summary>
        /// The notes as edited; a row without a name is left out.
        /// </summary>
        public ConfigurationItem GetConfig()
        {
            config.Notes.Clear();
            foreach (DataGridViewRow row in dgNotes.Rows)
            {
                string name = row.Cells[0].Value as string;
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                string lines = row.Cells[1].Value as string ?? "";
                NoteItem note = new NoteItem(name);
                note.NoteValues.AddRange(lines.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Where(line => line.Length > 0));
                config.Notes.Add(note);
            }
            return config;
        }
    }
}
