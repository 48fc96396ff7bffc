using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MideTro.Insurance
{
    /// <summary>
    /// Maps each Excel column to a contact field, or to none. The result keeps the columns'
    /// order, one entry per column, because the import reads entry i from column i + 1.
    /// </summary>
    public class FieldMapperForm : Form
    {
        private readonly DataGridView dgContactFields;
        private readonly DataGridViewComboBoxColumn colActField;

        public FieldMapperForm()
        {
            colActField = new DataGridViewComboBoxColumn { Name = "colActField", HeaderText = "Contact field", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
            dgContactFields = new DataGridView { Name = "dgContactFields", Location = new Point(12, 12), Size = new Size(460, 300), AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            dgContactFields.Columns.Add(new DataGridViewTextBoxColumn { Name = "colExcelColumn", HeaderText = "Excel column", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            dgContactFields.Columns.Add(colActField);
            dgContactFields.DataError += (sender, e) => { };
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(316, 322) };
            btnOK.Click += (sender, e) => ContactFieldMapSet = ReadMap();
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(397, 322) };
            Controls.AddRange(new Control[] { dgContactFields, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(484, 357);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Map contact fields";
            Load += (sender, e) => FillGrid();
        }

        /// <summary>The map to start from, in column order.</summary>
        public List<FieldMap> ContactFieldMap { get; set; }

        public List<string> ExcelColumns { get; set; }

        /// <summary>The contact fields a column can be mapped to.</summary>
        public string[] ActFields { get; set; }

        /// <summary>The chosen map, set when the dialog is confirmed.</summary>
        public List<FieldMap> ContactFieldMapSet { get; private set; }

        private void FillGrid()
        {
            colActField.Items.Add("");
            colActField.Items.AddRange(ActFields);
            for (int i = 0; i < ExcelColumns.Count; i++)
            {
                string actField = i < ContactFieldMap.Count ? ContactFieldMap[i].ActField : null;
                dgContactFields.Rows.Add(ExcelColumns[i], actField ?? "");
            }
        }

        private List<FieldMap> ReadMap()
        {
            List<FieldMap> map = new List<FieldMap>();
            foreach (DataGridViewRow row in dgContactFields.Rows)
            {
                string actField = row.Cells[1].Value as string;
                map.Add(new FieldMap { ExcelField = (string)row.Cells[0].Value, ActField = string.IsNullOrEmpty(actField) ? null : actField });
            }
            return map;
        }
    }
}
