/*
 * Imports the rows of an open Excel worksheet into a custom sub-entity table of an Act database.
 * When the form loads, row 1 of the sheet supplies the column list, and the grid gets one row per
 * column where the user picks a target field; the same field names fill the three match pickers.
 * Running the import walks data rows from 2 up. It either creates one entity per row, or filters
 * existing entities by up to three equality matches and creates one only when none match. Cell
 * text is written through SetFieldValue with type conversion. A separate contact map picks
 * contacts to link to each entity. The caller must set _actFwk, _customTable and sheet before the
 * form is shown, because Load reads sheet at once.
 */
using Act.Shared.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;

using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.CustomEntities;

namespace MideTro.Insurance
{
    public class ExcelImportForm : Form
    {
        /// <summary>
        /// Supplies contact field descriptors, lookups and the current user. It gives each new
        /// entity its first contact link and runs the contact lookup for each row.
        /// </summary>
        public ActFramework _actFwk;
        /// <summary>
        /// The target table. It gives the field descriptors for the grid and the match filters, and
        /// it creates and queries the entities.
        /// </summary>
        public CustomSubEntityManager<CustomSubEntity> _customTable;
        /// <summary>
        /// The sheet is read cell by cell. Row 1 holds the headers, data starts at row 2, and
        /// UsedRange gives the row and column counts for every loop.
        /// </summary>
        public Excel.Worksheet sheet;

        /// <summary>
        /// Header texts in column order. Entry i belongs to Excel column i+1, and it is also grid
        /// row i, because Load adds one grid row per entry in this order.
        /// </summary>
        List<string> ExcelColumns;
        /// <summary>
        /// Holds one entry per Excel column in ExcelColumns order. UpdateEntityFromRow reads column
        /// i+1 for entry i, so a list returned by the mapper dialog must keep that order.
        /// </summary>
        List<FieldMap> ContactFieldMapSet;
        private Logger logger;
        private string FIELD_MAP_CONFIG_PATH;

        private IContainer components;
        private GroupBox groupBox1;
        private CheckBox cbHandleDuplicate;
        private ComboBox cmbFirtMatch;
        private Label lblFirstMatch;
        private ComboBox cmbThirdMatch;
        private Label lblThirdMatch;
        private ComboBox cmbSecondMatch;
        private Label lblSecondMatch;
        private GroupBox groupBox2;
        private Label lblHandleAct;
        private ComboBox cmbHandleAct;
        private DataGridView dgFieldMapping;
        private Button btnRun;
        private ProgressBar statusProgressBar;
        private GroupBox groupBox3;
        private Label lblInstructions;
        private Button btnMapContactFields;
        private Button btnCancel;
        private Button btnLoadMap;
        private Button btnSaveMap;
        private DataGridViewTextBoxColumn bsGridViewColExcelFields;
        private DataGridViewComboBoxColumn Column1;

        public ExcelImportForm()
        {
            logger = Logger.GetInstance;

            // The path is plain string concatenation onto the roaming application data folder, so
            // the appended part must carry any separator it needs.
            FIELD_MAP_CONFIG_PATH = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + e.n.adf(134);

            InitializeComponent();

            if (!Directory.Exists(FIELD_MAP_CONFIG_PATH))
            {
                Directory.CreateDirectory(FIELD_MAP_CONFIG_PATH);
            }
        }

        /// <summary>
        /// Applies a saved map to the current grid. Every grid row whose header matches a saved
        /// ExcelField, ignoring case, takes the saved field name. Saved headers with no grid row
        /// are ignored, and grid rows missing from the file keep their current choice. The match
        /// pickers, the duplicate action and the checkbox are then restored.
        /// </summary>
        private void LoadConfig(string strJsonConfigFile)
        {
            ImportMap loadConfig = new FieldMapManager().LoadConfig(strJsonConfigFile);

            foreach (FieldMap current in loadConfig.FieldMapList)
            {
                foreach (DataGridViewRow dataGridViewRow in this.dgFieldMapping.Rows)
                {
                    if (ToStringOrEmpty(dataGridViewRow.Cells[0].Value).ToLower() == current.ExcelField.ToLower())
                    {
                        dataGridViewRow.Cells[1].Value = current.ActField;
                    }
                }
            }
            this.cmbFirtMatch.Text = loadConfig.FirstMatch;
            this.cmbSecondMatch.Text = loadConfig.SecondMatch;
            this.cmbThirdMatch.Text = loadConfig.ThirdMatch;
            this.cmbHandleAct.Text = loadConfig.DupeAction;
            cbHandleDuplicate.Checked = loadConfig.EnableDupeChecking;
        }

        /// <summary>
        /// Order matters here: ExcelColumns must be filled before BuildContactFieldMapSet and
        /// before the grid rows are built, since both walk that list. Index 0 makes the first
        /// duplicate action the default.
        /// </summary>
        private void ExcelImportForm_Load(object sender, EventArgs args)
        {
            Excel.Range cell;
            this.cmbHandleAct.SelectedIndex = 0;
            this.ExcelColumns = new List<string>();
            this.ContactFieldMapSet = new List<FieldMap>();

            // Reads only row 1, across the used column count. With 4 used columns it reads cells
            // (1,1) to (1,4) and yields 4 headers. An empty header cell yields "".
            for (int column = 1; column <= this.sheet.UsedRange.Columns.Count; column++)
            {
                cell = (Excel.Range)this.sheet.Cells[1, column];
                this.ExcelColumns.Add(ToStringOrEmpty(cell.Value2));
                // Each cell's COM wrapper is released right away, so no references to Excel
                // objects pile up over the loop.
                Marshal.FinalReleaseComObject(cell);
            }

            BuildContactFieldMapSet();

            // Each picker gets e.n.adf(172) plus the editable field names. btnRun treats that
            // entry like an empty choice. These controls are Sorted, so the entry is placed in
            // alphabetical order and does not stay first.
            this.Column1.Items.Add(e.n.adf(172));
            this.Column1.Items.AddRange(GetEditableFieldNames());
            this.cmbFirtMatch.Items.Add(e.n.adf(172));
            this.cmbFirtMatch.Items.AddRange(GetEditableFieldNames());
            this.cmbSecondMatch.Items.Add(e.n.adf(172));
            this.cmbSecondMatch.Items.AddRange(GetEditableFieldNames());
            this.cmbThirdMatch.Items.Add(e.n.adf(172));
            this.cmbThirdMatch.Items.AddRange(GetEditableFieldNames());

            foreach (string current in this.ExcelColumns)
            {
                // A clone of RowTemplate, filled with CreateCells, has a cell for both columns:
                // the header text and an empty target. Rows are added in list order, so row index
                // i matches ExcelColumns[i].
                DataGridViewRow row = (DataGridViewRow)this.dgFieldMapping.RowTemplate.Clone();
                row.CreateCells(this.dgFieldMapping, new object[] { current, "" });
                this.dgFieldMapping.Rows.Add(row);
            }
        }

        /// <summary>
        /// Returned as object[] so the result can go straight into Items.AddRange. Read-only fields
        /// are left out because they cannot take imported values.
        /// </summary>
        private object[] GetEditableFieldNames()
        {
            return _customTable.GetCustomEntityFieldDescriptors()
                .Where(field => !field.IsReadOnly)
                .Select(field => field.DisplayName)
                .ToArray();
        }

        /// <summary>
        /// Builds the default contact map with one entry per Excel column. Only a column whose
        /// lowercased header equals e.n.adf(208) gets a preset ActField, taken from the contact
        /// field e.n.adf(226) looked up by display name. UpdateEntityFromRow skips every other
        /// entry while its ActField is null or empty.
        /// </summary>
        private void BuildContactFieldMapSet()
        {
            foreach (string column in this.ExcelColumns)
            {
                FieldMap fieldMap = new FieldMap();
                ContactFieldDescriptor descriptor = null;
                fieldMap.ExcelField = column;
                if (fieldMap.ExcelField.ToLower() == e.n.adf(208))
                {
                    descriptor = _actFwk.Contacts.GetContactFieldDescriptor(e.n.adf(226), FieldNameType.Display);
                    fieldMap.ActField = descriptor.DisplayName;
                }
                this.ContactFieldMapSet.Add(fieldMap);
            }
        }

        /// <summary>
        /// Maps null to "" so callers can compare or call ToLower without null checks. Any other
        /// value uses its ToString; for example a numeric cell holding 42.0 gives "42".
        /// </summary>
        private string ToStringOrEmpty(object value)
        {
            if (value != null)
            {
                return value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Searches every field of the custom table, read-only ones included, by display name,
        /// ignoring case; the first match wins. btnRun calls this while it builds the mapping,
        /// before any row is written, so an unknown name there throws and stops the whole import
        /// inside its catch.
        /// </summary>
        private MutableEntityFieldDescriptor GetDataGridFieldDescriptor(string fieldName)
        {
            CustomEntityFieldDescriptor[] descriptors = _customTable.GetCustomEntityFieldDescriptors();
            for (int i = 0; i < descriptors.Length; i++)
            {
                CustomEntityFieldDescriptor descriptor = descriptors[i];
                if (descriptor.DisplayName.ToLower() == fieldName.ToLower())
                {
                    return descriptor;
                }
            }
            throw new Exception(e.n.adf(244) + fieldName + e.n.adf(268));
        }

        /// <summary>
        /// The progress bar sits at the same height as the Run and Cancel buttons and spans them,
        /// so the buttons are hidden while it shows.
        /// </summary>
        private void ShowProgress()
        {
            this.statusProgressBar.Visible = true;
            this.btnRun.Visible = false;
            this.btnCancel.Visible = false;
        }

        private void HideProgress()
        {
            this.statusProgressBar.Visible = false;
            this.btnRun.Visible = true;
            this.btnCancel.Visible = true;
        }

        /// <summary>
        /// First gathers the mapped grid rows, then handles each data row in duplicate mode or in
        /// create-only mode. On success it reports and closes the form. Any exception shows its
        /// full text and leaves the form open with the buttons back.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs args)
        {
            string fieldName;
            string cellText;
            ShowProgress();
            try
            {
                // Both dictionaries are keyed by grid row index, so key k reads Excel column k+1.
                // Example: with headers A, B, C and only C mapped, the key is 2 and cells come
                // from column 3.
                Dictionary<int, string> mappedFields = new Dictionary<int, string>();
                Dictionary<int, MutableEntityFieldDescriptor> mappedDescriptors = new Dictionary<int, MutableEntityFieldDescriptor>();
                foreach (DataGridViewRow dataGridViewRow in this.dgFieldMapping.Rows)
                {
                    fieldName = ToStringOrEmpty(dataGridViewRow.Cells[1].Value);
                    // Rows left empty or set to e.n.adf(172) are skipped, so those Excel columns
                    // are never written.
                    if (string.IsNullOrEmpty(fieldName) || fieldName == e.n.adf(172))
                    {
                        continue;
                    }
                    mappedFields.Add(dataGridViewRow.Index, fieldName);
                    mappedDescriptors.Add(dataGridViewRow.Index, GetDataGridFieldDescriptor(fieldName));
                }

                if (this.cbHandleDuplicate.Checked)
                {
                    List<IFilterCriteria> filterCriteria = new List<IFilterCriteria>();
                    string firstMatch = this.cmbFirtMatch.Text;
                    string secondMatch = this.cmbSecondMatch.Text;
                    string thirdMatch = this.cmbThirdMatch.Text;
                    this.statusProgressBar.Value = 0;
                    this.statusProgressBar.Maximum = this.sheet.UsedRange.Rows.Count;
                    for (int row = 2; row <= this.sheet.UsedRange.Rows.Count; row++)
                    {
                        this.statusProgressBar.Value += 1;
                        // The filters are rebuilt for each row. For each match choice, every
                        // mapped column that targets that field adds an equality filter on this
                        // row's cell text, read through Value2. All filters go to
                        // GetCustomEntities together.
                        filterCriteria = new List<IFilterCriteria>();
                        if (!string.IsNullOrEmpty(firstMatch) && firstMatch != e.n.adf(172))
                        {
                            foreach (int indexer in mappedFields.Keys)
                            {
                                if (mappedFields[indexer] == firstMatch)
                                {
                                    cellText = ToStringOrEmpty(((Excel.Range)this.sheet.Cells[row, indexer + 1]).Value2);
                                    filterCriteria.Add(new ComparisonFilterCriteria(this.GetDataGridFieldDescriptor(firstMatch), ComparisonFilterCriteria.Operation.EqualTo, cellText));
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(secondMatch) && secondMatch != e.n.adf(172))
                        {
                            foreach (int indexer in mappedFields.Keys)
                            {
                                if (mappedFields[indexer] == secondMatch)
                                {
                                    filterCriteria.Add(new ComparisonFilterCriteria(this.GetDataGridFieldDescriptor(secondMatch), ComparisonFilterCriteria.Operation.EqualTo, ToStringOrEmpty(((Excel.Range)this.sheet.Cells[row, indexer + 1]).Value2)));
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(thirdMatch) && thirdMatch != e.n.adf(172))
                        {
                            foreach (int indexer in mappedFields.Keys)
                            {
                                if (mappedFields[indexer] == thirdMatch)
                                {
                                    filterCriteria.Add(new ComparisonFilterCriteria(this.GetDataGridFieldDescriptor(thirdMatch), ComparisonFilterCriteria.Operation.EqualTo, ToStringOrEmpty(((Excel.Range)this.sheet.Cells[row, indexer + 1]).Value2)));
                                }
                            }
                        }
                        // Whether any filter exists depends only on the choices and the mapping,
                        // not on cell values. So if none of the choices names a mapped field, this
                        // fires at row 2, before anything is written, and returns without passing
                        // the final HideProgress.
                        if (filterCriteria.Count <= 0)
                        {
                            MessageBox.Show(e.n.adf(302), e.n.adf(464), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            HideProgress();
                            return;
                        }
                        CustomEntityList<CustomSubEntity> customEntityList = this._customTable.GetCustomEntities(new SortCriteria[0], filterCriteria.ToArray());
                        // With no match a new entity is created. With one or more matches, every
                        // matching entity is updated from this same row.
                        if (customEntityList == null || customEntityList.Count == 0)
                        {
                            // The new entity is linked to the current user's contact and saved
                            // before its fields are filled. UpdateEntityFromRow then writes the
                            // fields, may pass other contacts, and saves again.
                            CustomSubEntity customSubEntity = this._customTable.CreateCustomEntity();
                            customSubEntity.SetContacts(this._actFwk.Contacts.GetContactAsContactList(this._actFwk.CurrentUser.Contact));
                            customSubEntity.Update();
                            this.UpdateEntityFromRow(mappedFields, mappedDescriptors, row, customSubEntity);
                        }
                        else
                        {
                            foreach (CustomSubEntity existingEntity in customEntityList)
                            {
                                this.UpdateEntityFromRow(mappedFields, mappedDescriptors, row, existingEntity);
                            }
                        }
                    }
                }
                else
                {
                    // Without duplicate checking, every data row creates a new entity, so
                    // importing the same sheet twice doubles the records.
                    this.statusProgressBar.Value = 0;
                    this.statusProgressBar.Maximum = this.sheet.UsedRange.Rows.Count;
                    for (int row = 2; row <= this.sheet.UsedRange.Rows.Count; row++)
                    {
                        this.statusProgressBar.Value += 1;
                        CustomSubEntity customSubEntity = this._customTable.CreateCustomEntity();
                        customSubEntity.SetContacts(this._actFwk.Contacts.GetContactAsContactList(this._actFwk.CurrentUser.Contact));
                        customSubEntity.Update();
                        this.UpdateEntityFromRow(mappedFields, mappedDescriptors, row, customSubEntity);
                    }
                }
                MessageBox.Show(e.n.adf(488), e.n.adf(552), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), e.n.adf(552), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            HideProgress();
        }

        /// <summary>
        /// Writes the mapped cells as cmbHandleAct directs, looks up contacts through the contact
        /// map, links any found, and saves. Errors are logged and not rethrown, so a failing row
        /// does not stop the rows after it.
        /// </summary>
        private void UpdateEntityFromRow(Dictionary<int, string> mappedFields, Dictionary<int, MutableEntityFieldDescriptor> mappedDescriptors, int row, CustomSubEntity entity)
        {
            try
            {
                foreach (int column in mappedFields.Keys)
                {
                    MutableEntityFieldDescriptor actFieldDescriptor = mappedDescriptors[column];
                    // With e.n.adf(594), a field is written only when its current value reads as
                    // empty text, so existing data stays. With e.n.adf(634), every mapped field is
                    // overwritten. With any other choice, such as e.n.adf(1002), no field is
                    // written, but contacts are still looked up and the entity is saved.
                    if (this.cmbHandleAct.Text == e.n.adf(594) && string.IsNullOrEmpty(ToStringOrEmpty(actFieldDescriptor.GetValue(entity))))
                    {
                        // get_Value returns Excel dates as DateTime, but Value2, used for the
                        // match filters, returns them as serial numbers. So a date column compares
                        // as a number when matching but is written as date text here.
                        string cellText = ToStringOrEmpty(((Excel.Range)this.sheet.Cells[row, column + 1]).get_Value(Type.Missing));
                        this.SetFieldValue(cellText, actFieldDescriptor, entity);
                    }
                    if (this.cmbHandleAct.Text == e.n.adf(634))
                    {
                        string cellText = ToStringOrEmpty(((Excel.Range)this.sheet.Cells[row, column + 1]).get_Value(Type.Missing));
                        this.SetFieldValue(cellText, actFieldDescriptor, entity);
                    }
                }

                // Entry i of the contact map reads column i+1 of the same row. An empty cell adds
                // no criterion, so blank cells narrow nothing.
                List<Criteria> fieldmatch_criteria_list = new List<Criteria>();
                for (int i = 0; i < this.ContactFieldMapSet.Count; i++)
                {
                    var field = this.ContactFieldMapSet[i];
                    if (!String.IsNullOrEmpty(field.ActField))
                    {
                        var actFieldDescriptor = GetActFieldDescriptor(field.ActField);
                        var criteriaColumn = _actFwk.Lookups.GetCriteriaColumn(actFieldDescriptor);
                        var filter_value = ToStringOrEmpty(((Excel.Range)this.sheet.Cells[row, i + 1]).get_Value(Type.Missing));

                        if (!String.IsNullOrEmpty(filter_value))
                        {
                            // Each criterion is given the And operator, and the last one is
                            // reset to None below. That way no operator trails the final criterion.
                            var criteria = new Criteria(LogicalOperator.And, 0, 0, criteriaColumn, OperatorEnum.EqualTo, filter_value);
                            fieldmatch_criteria_list.Add(criteria);
                        }
                    }
                }
                if (fieldmatch_criteria_list.Count > 0)
                {
                    fieldmatch_criteria_list[fieldmatch_criteria_list.Count - 1].LogicalOperator = LogicalOperator.None;
                }

                // Runs the lookup with the built criteria and passes any contacts found to
                // SetContacts. If none are found, the entity keeps its current links, which for a
                // new entity is the current user's contact.
                ContactList contactList = _actFwk.Lookups.LookupContactsReplace(fieldmatch_criteria_list.ToArray(), true, true).GetContacts(new SortCriteria[0]);
                if (contactList != null && contactList.Count > 0)
                {
                    entity.SetContacts(contactList);
                }
                // Saves whether or not contacts were found, so the field changes above are kept
                // either way.
                entity.Update();
            }
            catch (Exception ex)
            {
                this.logger.Log(e.n.adf(680) + ex.Message, LogLevel.ERROR);
            }
        }

        /// <summary>
        /// Searches contact fields by display name, ignoring case, and returns null when nothing
        /// matches.
        /// </summary>
        private ContactFieldDescriptor GetActFieldDescriptor(string fieldName)
        {
            ContactFieldDescriptor[] descriptors = _actFwk.Contacts.GetContactFieldDescriptors();
            for (int i = 0; i < descriptors.Length; i++)
            {
                ContactFieldDescriptor descriptor = descriptors[i];
                if (descriptor.DisplayName.ToLower() == fieldName.ToLower())
                {
                    return descriptor;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts cell text by field type. Each case has its own try, so a failed conversion is
        /// logged and the field stays as it was. Types not listed are skipped with no log. Example:
        /// "12.5" goes into a Decimal field, but for a Number field Convert.ToInt32 throws
        /// FormatException, which is logged.
        /// </summary>
        private void SetFieldValue(string value, MutableEntityFieldDescriptor descriptor, Entity entity)
        {
            try
            {
                switch (descriptor.ACTFieldType)
                {
                    case FieldDataType.Character:
                    case FieldDataType.Email:
                    case FieldDataType.Memo:
                    case FieldDataType.Phone:
                    case FieldDataType.Url:
                    case FieldDataType.InitialCaps:
                    case FieldDataType.Uppercase:
                    case FieldDataType.Lowercase:
                        try
                        {
                            descriptor.SetValue(entity, value);
                        }
                        catch (Exception ex)
                        {
                            LogFieldError(descriptor, ex);
                        }
                        break;
                    case FieldDataType.Date:
                    case FieldDataType.DateTime:
                    case FieldDataType.Time:
                    case FieldDataType.AnnualEvent:
                        try
                        {
                            // DateTime.Parse uses the current culture and throws on "", so an
                            // empty date cell is logged and does not clear the field.
                            DateTime? date = DateTime.Parse(value);
                            descriptor.SetValue(entity, date);
                        }
                        catch (Exception ex)
                        {
                            LogFieldError(descriptor, ex);
                        }
                        break;
                    case FieldDataType.Decimal:
                    case FieldDataType.Currency:
                        try
                        {
                            decimal number = Convert.ToDecimal(value);
                            descriptor.SetValue(entity, number);
                        }
                        catch (Exception ex)
                        {
                            LogFieldError(descriptor, ex);
                        }
                        break;
                    case FieldDataType.Number:
                        try
                        {
                            int number = Convert.ToInt32(value);
                            descriptor.SetValue(entity, number);
                        }
                        catch (Exception ex)
                        {
                            LogFieldError(descriptor, ex);
                        }
                        break;
                    case FieldDataType.YesNo:
                        try
                        {
                            // The first two values are compared after ToUpper and the third
                            // exactly as given. Anything else, empty text included, writes false,
                            // so an empty YesNo cell is written and not skipped.
                            if (value.ToUpper().Equals(e.n.adf(798)) || value.ToUpper().Equals(e.n.adf(808)) || value.Equals(e.n.adf(820)))
                            {
                                descriptor.SetValue(entity, true);
                            }
                            else
                            {
                                descriptor.SetValue(entity, false);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogFieldError(descriptor, ex);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogFieldError(descriptor, ex);
            }
        }

        /// <summary>
        /// The message is a prefix, the descriptor's text (nothing when it is null), a separator
        /// and the exception message.
        /// </summary>
        private void LogFieldError(MutableEntityFieldDescriptor descriptor, Exception ex)
        {
            this.logger.Log(e.n.adf(738) + (descriptor == null ? null : descriptor.ToString()) + e.n.adf(790) + ex.Message, LogLevel.ERROR);
        }

        /// <summary>
        /// Passes the current contact map, the headers and every mutable contact field name to the
        /// dialog. The map is replaced only on OK, so Cancel keeps the earlier map. This map is not
        /// part of SaveConfig.
        /// </summary>
        private void btnMapContactFields_Click(object sender, EventArgs args)
        {
            using FieldMapperForm fieldMapperForm = new FieldMapperForm();
            fieldMapperForm.ContactFieldMap = this.ContactFieldMapSet;
            fieldMapperForm.ExcelColumns = this.ExcelColumns;
            fieldMapperForm.ActFields = _actFwk.Contacts.GetMutableEntityFieldDescriptors().Select(field => field.DisplayName).ToArray();
            if (fieldMapperForm.ShowDialog() == DialogResult.OK)
            {
                this.ContactFieldMapSet = fieldMapperForm.ContactFieldMapSet;
            }
        }

        private void btnCancel_Click(object sender, EventArgs args)
        {
            this.Close();
        }

        /// <summary>
        /// Load and save use the same filter and start in the folder created by the constructor.
        /// </summary>
        private void btnLoadMap_Click(object sender, EventArgs args)
        {
            using OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = e.n.adf(826);
            openFileDialog.InitialDirectory = this.FIELD_MAP_CONFIG_PATH;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.LoadConfig(openFileDialog.FileName);
            }
        }

        private void btnSaveMap_Click(object sender, EventArgs args)
        {
            using SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = e.n.adf(826);
            saveFileDialog.InitialDirectory = this.FIELD_MAP_CONFIG_PATH;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.SaveConfig(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Saves every grid row, including unmapped rows with an empty ActField, along with the
        /// match choices, the duplicate action and the checkbox. ContactFieldMapSet is not saved.
        /// </summary>
        private void SaveConfig(string strJsonConfigFile)
        {
            ImportMap importMap = new ImportMap();
            List<FieldMap> fieldMapList = new List<FieldMap>();
            foreach (DataGridViewRow dataGridViewRow in this.dgFieldMapping.Rows)
            {
                FieldMap fieldMap = new FieldMap();
                fieldMap.ExcelField = ToStringOrEmpty(dataGridViewRow.Cells[0].Value);
                fieldMap.ActField = ToStringOrEmpty(dataGridViewRow.Cells[1].Value);
                fieldMapList.Add(fieldMap);
            }
            importMap.FieldMapList = fieldMapList;
            importMap.FirstMatch = this.cmbFirtMatch.Text;
            importMap.SecondMatch = this.cmbSecondMatch.Text;
            importMap.ThirdMatch = this.cmbThirdMatch.Text;
            importMap.DupeAction = this.cmbHandleAct.Text;
            importMap.EnableDupeChecking = this.cbHandleDuplicate.Checked;
            new FieldMapManager().SaveConfig(importMap, strJsonConfigFile);
        }

        /// <summary>
        /// Handling DataError with an empty body stops the grid from showing its default error
        /// dialog, for example when a loaded field name is not among the combo items.
        /// </summary>
        private void dgFieldMapping_DataError(object sender, DataGridViewDataErrorEventArgs args)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the Load, Click and DataError handlers. The grid does not
        /// let users add or delete rows, so its row count stays equal to ExcelColumns. The header
        /// column is read-only, and cmbHandleAct gets the three duplicate actions.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExcelImportForm));
            this.groupBox1 = new GroupBox();
            this.lblHandleAct = new Label();
            this.cmbHandleAct = new ComboBox();
            this.cmbThirdMatch = new ComboBox();
            this.lblThirdMatch = new Label();
            this.cmbSecondMatch = new ComboBox();
            this.lblSecondMatch = new Label();
            this.cmbFirtMatch = new ComboBox();
            this.lblFirstMatch = new Label();
            this.cbHandleDuplicate = new CheckBox();
            this.groupBox2 = new GroupBox();
            this.btnRun = new Button();
            this.statusProgressBar = new ProgressBar();
            this.groupBox3 = new GroupBox();
            this.lblInstructions = new Label();
            this.btnMapContactFields = new Button();
            this.btnCancel = new Button();
            this.btnLoadMap = new Button();
            this.btnSaveMap = new Button();
            this.dgFieldMapping = new DataGridView();
            this.bsGridViewColExcelFields = new DataGridViewTextBoxColumn();
            this.Column1 = new DataGridViewComboBoxColumn();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((ISupportInitialize)this.dgFieldMapping).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnLoadMap);
            this.groupBox1.Controls.Add(this.lblHandleAct);
            this.groupBox1.Controls.Add(this.btnSaveMap);
            this.groupBox1.Controls.Add(this.cmbHandleAct);
            this.groupBox1.Controls.Add(this.cmbThirdMatch);
            this.groupBox1.Controls.Add(this.lblThirdMatch);
            this.groupBox1.Controls.Add(this.cmbSecondMatch);
            this.groupBox1.Controls.Add(this.lblSecondMatch);
            this.groupBox1.Controls.Add(this.cmbFirtMatch);
            this.groupBox1.Controls.Add(this.lblFirstMatch);
            this.groupBox1.Controls.Add(this.cbHandleDuplicate);
            this.groupBox1.Location = new Point(8, 112);
            this.groupBox1.Name = e.n.adf(868);
            this.groupBox1.Size = new Size(546, 134);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = e.n.adf(890);
            // 
            // lblHandleAct
            // 
            this.lblHandleAct.AutoSize = true;
            this.lblHandleAct.Location = new Point(310, 25);
            this.lblHandleAct.Name = e.n.adf(930);
            this.lblHandleAct.Size = new Size(134, 13);
            this.lblHandleAct.TabIndex = 3;
            this.lblHandleAct.Text = e.n.adf(946);
            // 
            // cmbHandleAct
            // 
            this.cmbHandleAct.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbHandleAct.FormattingEnabled = true;
            this.cmbHandleAct.Items.AddRange(new object[]
            {
                e.n.adf(594),
                e.n.adf(634),
                e.n.adf(1002)
            });
            this.cmbHandleAct.Location = new Point(313, 48);
            this.cmbHandleAct.Name = e.n.adf(1032);
            this.cmbHandleAct.Size = new Size(194, 21);
            this.cmbHandleAct.TabIndex = 2;
            // 
            // cmbThirdMatch
            // 
            this.cmbThirdMatch.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbThirdMatch.FormattingEnabled = true;
            this.cmbThirdMatch.Location = new Point(99, 103);
            this.cmbThirdMatch.Name = e.n.adf(1070);
            this.cmbThirdMatch.Size = new Size(182, 21);
            this.cmbThirdMatch.Sorted = true;
            this.cmbThirdMatch.TabIndex = 2;
            // 
            // lblThirdMatch
            // 
            this.lblThirdMatch.AutoSize = true;
            this.lblThirdMatch.Location = new Point(20, 106);
            this.lblThirdMatch.Name = e.n.adf(1098);
            this.lblThirdMatch.Size = new Size(58, 13);
            this.lblThirdMatch.TabIndex = 1;
            this.lblThirdMatch.Text = e.n.adf(1114);
            // 
            // cmbSecondMatch
            // 
            this.cmbSecondMatch.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSecondMatch.FormattingEnabled = true;
            this.cmbSecondMatch.Location = new Point(99, 77);
            this.cmbSecondMatch.Name = e.n.adf(1138);
            this.cmbSecondMatch.Size = new Size(182, 21);
            this.cmbSecondMatch.Sorted = true;
            this.cmbSecondMatch.TabIndex = 2;
            // 
            // lblSecondMatch
            // 
            this.lblSecondMatch.AutoSize = true;
            this.lblSecondMatch.Location = new Point(20, 80);
            this.lblSecondMatch.Name = e.n.adf(1168);
            this.lblSecondMatch.Size = new Size(61, 13);
            this.lblSecondMatch.TabIndex = 1;
            this.lblSecondMatch.Text = e.n.adf(1184);
            // 
            // cmbFirtMatch
            // 
            this.cmbFirtMatch.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFirtMatch.FormattingEnabled = true;
            this.cmbFirtMatch.Location = new Point(99, 50);
            this.cmbFirtMatch.Name = e.n.adf(1208);
            this.cmbFirtMatch.Size = new Size(182, 21);
            this.cmbFirtMatch.Sorted = true;
            this.cmbFirtMatch.TabIndex = 2;
            // 
            // lblFirstMatch
            // 
            this.lblFirstMatch.AutoSize = true;
            this.lblFirstMatch.Location = new Point(20, 53);
            this.lblFirstMatch.Name = e.n.adf(1236);
            this.lblFirstMatch.Size = new Size(57, 13);
            this.lblFirstMatch.TabIndex = 1;
            this.lblFirstMatch.Text = e.n.adf(1252);
            // 
            // cbHandleDuplicate
            // 
            this.cbHandleDuplicate.AutoSize = true;
            this.cbHandleDuplicate.Location = new Point(23, 26);
            this.cbHandleDuplicate.Name = e.n.adf(1276);
            this.cbHandleDuplicate.Size = new Size(152, 17);
            this.cbHandleDuplicate.TabIndex = 0;
            this.cbHandleDuplicate.Text = e.n.adf(1320);
            this.cbHandleDuplicate.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dgFieldMapping);
            this.groupBox2.Location = new Point(8, 252);
            this.groupBox2.Name = e.n.adf(1374);
            this.groupBox2.Size = new Size(546, 313);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = e.n.adf(1396);
            // 
            // btnRun
            // 
            this.btnRun.Location = new Point(211, 577);
            this.btnRun.Name = e.n.adf(1426);
            this.btnRun.Size = new Size(75, 23);
            this.btnRun.TabIndex = 3;
            this.btnRun.Text = e.n.adf(1448);
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new EventHandler(this.btnRun_Click);
            // 
            // statusProgressBar
            // 
            this.statusProgressBar.Location = new Point(11, 577);
            this.statusProgressBar.Name = e.n.adf(1466);
            this.statusProgressBar.Size = new Size(543, 23);
            this.statusProgressBar.TabIndex = 4;
            this.statusProgressBar.Visible = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblInstructions);
            this.groupBox3.Location = new Point(8, 12);
            this.groupBox3.Name = e.n.adf(1486);
            this.groupBox3.Size = new Size(543, 94);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = e.n.adf(1508);
            // 
            // lblInstructions
            // 
            this.lblInstructions.Location = new Point(20, 22);
            this.lblInstructions.Name = e.n.adf(1540);
            this.lblInstructions.Size = new Size(517, 39);
            this.lblInstructions.TabIndex = 3;
            this.lblInstructions.Text = resources.GetString(e.n.adf(1556));
            // 
            // btnMapContactFields
            // 
            this.btnMapContactFields.Location = new Point(29, 76);
            this.btnMapContactFields.Name = e.n.adf(1582);
            this.btnMapContactFields.Size = new Size(152, 23);
            this.btnMapContactFields.TabIndex = 6;
            this.btnMapContactFields.Text = e.n.adf(1630);
            this.btnMapContactFields.UseVisualStyleBackColor = true;
            this.btnMapContactFields.Click += new EventHandler(this.btnMapContactFields_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(292, 577);
            this.btnCancel.Name = e.n.adf(1676);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = e.n.adf(1698);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnLoadMap
            // 
            this.btnLoadMap.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnLoadMap.Location = new Point(313, 103);
            this.btnLoadMap.Name = e.n.adf(1716);
            this.btnLoadMap.Size = new Size(75, 23);
            this.btnLoadMap.TabIndex = 8;
            this.btnLoadMap.Text = e.n.adf(1740);
            this.btnLoadMap.UseVisualStyleBackColor = true;
            this.btnLoadMap.Click += new EventHandler(this.btnLoadMap_Click);
            // 
            // btnSaveMap
            // 
            this.btnSaveMap.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnSaveMap.Location = new Point(394, 103);
            this.btnSaveMap.Name = e.n.adf(1762);
            this.btnSaveMap.Size = new Size(75, 23);
            this.btnSaveMap.TabIndex = 7;
            this.btnSaveMap.Text = e.n.adf(1786);
            this.btnSaveMap.UseVisualStyleBackColor = true;
            this.btnSaveMap.Click += new EventHandler(this.btnSaveMap_Click);
            // 
            // dgFieldMapping
            // 
            this.dgFieldMapping.AllowUserToAddRows = false;
            this.dgFieldMapping.AllowUserToDeleteRows = false;
            this.dgFieldMapping.AllowUserToResizeRows = false;
            this.dgFieldMapping.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFieldMapping.Columns.AddRange(new DataGridViewColumn[]
            {
                this.bsGridViewColExcelFields,
                this.Column1
            });
            this.dgFieldMapping.Dock = DockStyle.Fill;
            this.dgFieldMapping.Location = new Point(3, 16);
            this.dgFieldMapping.MultiSelect = false;
            this.dgFieldMapping.Name = e.n.adf(1808);
            this.dgFieldMapping.RowHeadersVisible = false;
            this.dgFieldMapping.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgFieldMapping.Size = new Size(540, 294);
            this.dgFieldMapping.TabIndex = 0;
            this.dgFieldMapping.DataError += new DataGridViewDataErrorEventHandler(this.dgFieldMapping_DataError);
            // 
            // bsGridViewColExcelFields
            // 
            this.bsGridViewColExcelFields.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.bsGridViewColExcelFields.HeaderText = e.n.adf(1818);
            this.bsGridViewColExcelFields.Name = e.n.adf(1846);
            this.bsGridViewColExcelFields.ReadOnly = true;
            this.bsGridViewColExcelFields.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Column1.HeaderText = e.n.adf(1878);
            this.Column1.Name = e.n.adf(1902);
            this.Column1.Sorted = true;
            // 
            // ExcelImportForm
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(566, 612);
            this.Controls.Add(this.btnMapContactFields);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.statusProgressBar);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject(e.n.adf(1928));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = e.n.adf(1952);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = e.n.adf(552);
            this.Load += new EventHandler(this.ExcelImportForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((ISupportInitialize)this.dgFieldMapping).EndInit();
            this.ResumeLayout(false);
        }
    }
}
