/*
 * Runs a batch pass over the contacts in the current contact list once the window is shown,
 * building or refreshing a service matrix record for each contact and the data rows generated for
 * it. The Shown handler first resolves the custom entity descriptors and sub-entity managers. It
 * then looks up field descriptors by display name and caches them in fields that the later helpers
 * read. For each contact that carries a table name, it renames the existing linked matrix record
 * or creates a new one. Unless that record is flagged as locked, it then deletes the record's old
 * data rows and regenerates them from matching rows of the contact table. A progress bar and a
 * label follow the contact being processed, and the window closes when the pass ends.
 */
using System;
using System.Windows.Forms;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Framework;
using Act.Framework.Entities;
using Act.Framework.Companies;
using Act.Shared.Collections;
using Act.UI;
using System.Linq;

namespace MideTro.ServiceMatrixGlobal
{
    /// <summary>
    /// Progress form whose whole job starts from its Shown event; ActApp must be assigned before
    /// the form is shown because every step dereferences it.
    /// </summary>
    public class ProgressWindow : Form
    {
        private ActApplication m_ActApp;
        /// <summary>
        /// Manager for the service matrix records; it is used to create, rename and reload each
        /// contact's matrix record and to read its lock flag.
        /// </summary>
        private CustomSubEntityManager<CustomSubEntity> m_matrixTable;

        /// <summary>
        /// Descriptors and managers filled by EnsureTablesExist. The data table holds the rows
        /// generated for each matrix, and the contact table is the source those rows are copied
        /// from.
        /// </summary>
        private CustomEntityDescriptor m_DataMatrixServiceTableDescriptor;
        private CustomEntityDescriptor m_DataMatrixDataTableDescriptor;
        private CustomSubEntityManager<CustomSubEntity> m_matrixDataTableSubEntityManager;
        private CustomEntityDescriptor m_DataMatrixContactTableDescriptor;
        private CustomSubEntityManager<CustomSubEntity> m_matrixContactTableSubEntityManager;

        /// <summary>
        /// Field descriptors resolved by display name at the start of each run. Any of them is null
        /// when no field has that display name, and GetFieldValue then returns an empty string for
        /// it.
        /// </summary>
        private ContactFieldDescriptor m_contactTableNameField;
        private MutableEntityFieldDescriptor m_matrixTableNameField;
        private MutableEntityFieldDescriptor m_matrixLockedField;
        /// <summary>
        /// Parent-link column of the data table, used as the filter column when a matrix's old data
        /// rows are deleted.
        /// </summary>
        private MutableEntityFieldDescriptor m_dataTableParentField;
        /// <summary>
        /// Source columns of the contact table that are copied into each generated row; the
        /// category value is also parsed as a decimal hour count.
        /// </summary>
        private MutableEntityFieldDescriptor m_categoryField;
        private MutableEntityFieldDescriptor m_subCategoryField;
        private MutableEntityFieldDescriptor m_subSubCategoryField;
        private MutableEntityFieldDescriptor m_startTimeField;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// The setter is internal, so code in this assembly assigns it before showing the form. It
        /// is used without a null check, so an unset value ends in the outer catch's error box.
        /// </summary>
        public ActApplication ActApp
        {
            get { return m_ActApp; }
            internal set { m_ActApp = value; }
        }

        public ProgressWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resolves the three custom entities in order (service matrix, data table, contact table)
        /// and caches their descriptors and managers. It stops at the first missing descriptor or
        /// missing service manager and leaves the later fields null without reporting it. Later
        /// calls on those null managers throw and are caught by the Shown handler's outer catch.
        /// </summary>
        private void EnsureTablesExist()
        {
            m_DataMatrixServiceTableDescriptor = m_ActApp.ActFramework.CustomEntities.GetEntityDescriptor(Properties.Resource.PICKLISTITEMENTITYNAME);
            if (m_DataMatrixServiceTableDescriptor == null)
                return;
            m_matrixTable = m_ActApp.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(m_DataMatrixServiceTableDescriptor);
            if (m_matrixTable == null)
                return;

            m_DataMatrixDataTableDescriptor = m_ActApp.ActFramework.CustomEntities.GetEntityDescriptor(Properties.Resource.DATATABLENAME);
            if (m_DataMatrixDataTableDescriptor == null)
                return;
            m_matrixDataTableSubEntityManager = m_ActApp.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(m_DataMatrixDataTableDescriptor);

            m_DataMatrixContactTableDescriptor = m_ActApp.ActFramework.CustomEntities.GetEntityDescriptor(Properties.Resource.CONTACTENTYTYNAME);
            if (m_DataMatrixContactTableDescriptor == null)
                return;
            m_matrixContactTableSubEntityManager = m_ActApp.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(m_DataMatrixContactTableDescriptor);
        }

        /// <summary>
        /// this function is used to check if the parent service matrix record is flagged, in which case its tables are left as they are.
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        private bool CheckIfRecordExistInParent(Guid guid)
        {
            // Any exception while loading the record or reading its flag counts as not locked, so
            // the matrix gets refreshed.
            try
            {
                CustomSubEntity serviceMatrix = m_matrixTable.GetCustomEntitiesByID(new SortCriteria[0], guid)[0];

                if (serviceMatrix != null)
                {
                    // The flag is compared as text, ignoring case, so a stored boolean true
                    // (ToString gives "True") locks the record, while an empty value reads as ""
                    // and does not.
                    if (GetFieldValue(serviceMatrix, m_matrixLockedField).ToLower() == "true")
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// here we assign the reference values for the keynames
        /// </summary>
        /// <param name="keyName"></param>
        /// <returns></returns>
        private ContactFieldDescriptor GetContactfieldDescriptorfromkeyName(string keyName)
        {
            // Linear scan over all contact field descriptors, comparing display names without
            // regard to case; the first match wins, and null means none matched.
            var _contactDescriptors = m_ActApp.ActFramework.Contacts.GetContactFieldDescriptors();

            for (int i = 0; i < _contactDescriptors.Length; i++)
            {
                var _contactDescriptor = _contactDescriptors[i];

                if (_contactDescriptor.DisplayName.ToLower().Equals(keyName.ToLower()))
                    return _contactDescriptor;
            }
            return null;
        }

        /// <summary>
        /// Same display-name lookup as above, over the service matrix fields.
        /// </summary>
        private MutableEntityFieldDescriptor GetMutableEntityFieldDescriptorfromkeyName(string keyName)
        {
            var _matrixDescriptors = m_matrixTable.GetCustomEntityFieldDescriptors();

            for (int i = 0; i < _matrixDescriptors.Length; i++)
            {
                var _matrixDescriptor = _matrixDescriptors[i];

                if (_matrixDescriptor.DisplayName.ToLower().Equals(keyName.ToLower()))
                    return _matrixDescriptor;
            }

            return null;
        }

        /// <summary>
        /// Same lookup over the data table fields; it throws if the data table manager was not
        /// loaded.
        /// </summary>
        private MutableEntityFieldDescriptor GetMutableEntityFieldDescriptorfrom_matrixDataTableSubEntityManager(string keyName)
        {
            var _matrixDescriptors = m_matrixDataTableSubEntityManager.GetCustomEntityFieldDescriptors();

            for (int i = 0; i < _matrixDescriptors.Length; i++)
            {
                var _matrixDescriptor = _matrixDescriptors[i];

                if (_matrixDescriptor.DisplayName.ToLower().Equals(keyName.ToLower()))
                    return _matrixDescriptor;
            }

            return null;
        }

        /// <summary>
        /// Same lookup over the contact table fields.
        /// </summary>
        private MutableEntityFieldDescriptor GetMutableEntityFieldDescriptorfrom_matrixContactTableSubEntityManager(string keyName)
        {
            var _matrixDescriptors = m_matrixContactTableSubEntityManager.GetCustomEntityFieldDescriptors();

            for (int i = 0; i < _matrixDescriptors.Length; i++)
            {
                var _matrixDescriptor = _matrixDescriptors[i];

                if (_matrixDescriptor.DisplayName.ToLower().Equals(keyName.ToLower()))
                    return _matrixDescriptor;
            }

            return null;
        }

        /// <summary>
        /// Wired to Load but does nothing; all work starts from Shown, so the window is already
        /// visible when processing begins.
        /// </summary>
        private void ProgressWindow_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        ///  we re creating contacts tables 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsNotExistThenCreateContactTableMatrix(object sender, EventArgs e)
        {
            // Runs on the UI thread from the Shown event. The descriptors resolved here must be
            // cached before the loop, because every helper below reads these fields.
            try
            {
                // loading the reference entities of the matrix
                EnsureTablesExist();

                // getting reference field names from the contact and the service matrix
                m_contactTableNameField = GetContactfieldDescriptorfromkeyName(Properties.Resource.Name1);
                // The same Name1 display name identifies both the contact's table name field and
                // the matrix record's name field, so the value read from the contact is copied as
                // it is.
                m_matrixTableNameField = GetMutableEntityFieldDescriptorfromkeyName(Properties.Resource.Name1);
                // Name2 names the lock flag that CheckIfRecordExistInParent checks.
                m_matrixLockedField = GetMutableEntityFieldDescriptorfromkeyName(Properties.Resource.Name2);

                // getting reference from datamatrix data table
                m_dataTableParentField = GetMutableEntityFieldDescriptorfrom_matrixDataTableSubEntityManager(Properties.Resource.PICKLISTITEMENTITYNAME);

                // getting reference from datamatrix Contact table
                m_categoryField = GetMutableEntityFieldDescriptorfrom_matrixContactTableSubEntityManager(Properties.Resource.CATEGORYREF);
                m_subCategoryField = GetMutableEntityFieldDescriptorfrom_matrixContactTableSubEntityManager(Properties.Resource.SUBCATEGORYREF);
                m_subSubCategoryField = GetMutableEntityFieldDescriptorfrom_matrixContactTableSubEntityManager(Properties.Resource.SUBSUBCATEGORYREF);
                m_startTimeField = GetMutableEntityFieldDescriptorfrom_matrixContactTableSubEntityManager(Properties.Resource.STARTTIMEREF);

                // we are requesting the current contact list.
                var contactList = m_ActApp.ApplicationState.CurrentContactList;

                // A missing or empty contact list stops the run after a warning, and no records
                // are touched.
                if (contactList == null || contactList.Count == 0)
                {
                    MessageBox.Show(Properties.Resource.selectAtLeaseOneContact, Properties.Resource.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Close();
                }
                else
                {
                    // The prompt puts the contact count between two resource strings. Only Yes
                    // proceeds; No falls through to the final Close.
                    if (MessageBox.Show(Properties.Resource.ContactSelectedForOverwrite + contactList.Count + Properties.Resource.DoyouWantToSelect, Properties.Resource.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // A pick list named Name1 must exist before anything is written; otherwise
                        // the window closes and the method returns early.
                        if ((m_ActApp.ActFramework.PickLists.GetPickListByName(Properties.Resource.Name1)) == null)
                        {
                            MessageBox.Show(Properties.Resource.PleaseDefineEntityNames, this.Name);
                            Close();
                            return;
                        }

                        progressBar.Value = 0;
                        // Value starts at 0 and is incremented before each contact is processed.
                        // With 3 contacts it reads 1, 2 and 3, reaching Maximum on the last
                        // contact without exceeding it.
                        progressBar.Maximum = contactList.Count;

                        foreach (Contact contact in contactList)
                        {
                            progressBar.Value++;
                            label2.Text = contact.ToString();
                            // The loop runs on the UI thread, so DoEvents lets the bar and the
                            // contact label repaint between contacts.
                            Application.DoEvents();
                            // Errors for one contact are swallowed so the rest of the list still
                            // runs.
                            try
                            {
                                // name of the contact's matrix table
                                var matrixDataTable = GetFieldValue(contact, m_contactTableNameField);
                                CustomSubEntity customSubEntity = null;
                                Guid guid = Guid.Empty;

                                // Contacts whose table name field is empty are skipped entirely.
                                if (!string.IsNullOrEmpty(matrixDataTable))
                                {
                                    // Only the first matrix record linked to the contact is
                                    // reused. It is renamed to the contact's current table name
                                    // before its data is rebuilt.
                                    customSubEntity = GetServiceMatrixOfContact(contact);

                                    if (customSubEntity != null)
                                    {
                                        UpdateServiceMatrixTableName(customSubEntity.ID, matrixDataTable);
                                        RefreshMatrixData(customSubEntity.ID, matrixDataTable);
                                    }
                                    else
                                    {
                                        // A new record is created only when none is linked to the
                                        // contact; an empty GUID skips the data rebuild.
                                        guid = CreateContactTableMatrix(contact, matrixDataTable);
                                        if (guid != Guid.Empty)
                                            RefreshMatrixData(guid, matrixDataTable);
                                    }
                                }
                            }
                            catch { }
                        }

                        // Shown after the loop even when some contacts failed silently.
                        MessageBox.Show(Properties.Resource.ProcessCompleted, Properties.Resource.Title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-contact loop, such as missing managers or
                // descriptors, and reports only the exception message.
                MessageBox.Show(ex.Message, Properties.Resource.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            // The window closes after every path, including after an error shown by the outer
            // catch.
            Close();
        }

        /// <summary>
        /// creating contact tables matrix 
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="createTableName"></param>
        /// <returns></returns>
        private Guid CreateContactTableMatrix(Contact contact, string createTableName)
        {
            // Creates the matrix record and links the contact to it. The company is linked only
            // when CompanyID is set; the table name is then written, Update saves the record and
            // its ID is returned for RefreshMatrixData.
            CustomSubEntity serviceMatrix = m_matrixTable.CreateCustomEntity();
            serviceMatrix.SetContacts(m_ActApp.ActFramework.Contacts.GetContactAsContactList(contact));

            // Linking the company is optional: a failure is ignored, and the record is still saved
            // without a company.
            try
            {
                // linking the company of the contact, if it has one
                if (contact.CompanyID != Guid.Empty)
                    serviceMatrix.SetCompanies(m_ActApp.ActFramework.Companies.GetCompaniesByID(new SortCriteria[0], new Guid[] { contact.CompanyID }));
            }
            catch { }

            m_matrixTableNameField.SetValue(serviceMatrix, createTableName);
            serviceMatrix.Update();

            return serviceMatrix.ID;
        }

        private void UpdateServiceMatrixTableName(Guid guid, string tableName)
        {
            // Loads the record by ID and takes the first result. Unlike in
            // CheckIfRecordExistInParent, failures here reach the per-contact catch.
            CustomSubEntity serviceMatrix = m_matrixTable.GetCustomEntitiesByID(new SortCriteria[0], guid)[0];
            m_matrixTableNameField.SetValue(serviceMatrix, tableName);
            serviceMatrix.Update();
        }

        private CustomSubEntity GetServiceMatrixOfContact(Contact contact)
        {
            try
            {
                // Asks for matrix records linked to the contact, unsorted and unfiltered. Any
                // error counts as no record, which leads the caller to create a new one.
                var serviceMatrices = m_matrixTable.GetCustomSubEntities(contact, new SortCriteria[0], new IFilterCriteria[0]);

                if (serviceMatrices != null && serviceMatrices.Count > 0)
                    return serviceMatrices[0];

                return null;
            }
            catch
            {
                return null;
            }
        }

        private void RefreshMatrixData(Guid guid, string tableName)
        {
            // Locked records keep their data rows untouched. Otherwise the old rows are deleted
            // before regeneration, so the new set replaces them rather than adding to them.
            if (CheckIfRecordExistInParent(guid))
                return;

            DeleteMatrixData(guid);
            CreateTableQueryForContactLevel(guid, tableName);
        }

        private void DeleteMatrixData(Guid guidOfParentEntity)
        {
            // Selects the data rows whose parent field equals the matrix GUID and deletes them one
            // at a time; with no matching rows it does nothing.
            var dataRows = m_matrixDataTableSubEntityManager.GetCustomEntities(new SortCriteria[0], new IFilterCriteria[] { new ComparisonFilterCriteria(m_dataTableParentField, ComparisonFilterCriteria.Operation.Equal, guidOfParentEntity) });

            if (dataRows == null || dataRows.Count == 0)
                return;

            foreach (var dataRow in dataRows)
                m_matrixDataTableSubEntityManager.DeleteCustomEntity(dataRow);
        }

        /// <summary>
        /// Generates the data records of the matrix from the rows matching the selected table.
        /// </summary>
        /// <param name="guidOfParentEntity"></param>
        /// <param name="tableName"></param>
        private void CreateTableQueryForContactLevel(Guid guidOfParentEntity, string tableName)
        {
            // getting query for tables
            var empData = m_matrixContactTableSubEntityManager.GetCustomEntities(new SortCriteria[0], new IFilterCriteria[] { new ComparisonFilterCriteria(m_matrixContactTableSubEntityManager.GetCustomEntityFieldDescriptor(Properties.Resource.Name1, FieldNameType.Display), ComparisonFilterCriteria.Operation.Like, Properties.Resource.LIKEWILDCARD + tableName + Properties.Resource.LIKEWILDCARD) });

            // The source rows are the contact table rows whose Name1 field matches tableName
            // wrapped on both sides in the LIKEWILDCARD resource. A null result ends the method
            // without adding any rows.
            if (empData == null)
                return;

            foreach (var currentEntity in empData)
            {
                var entity = m_matrixDataTableSubEntityManager.CreateCustomEntity();

                decimal hours;
                hours = 0.0M;
                // The category text is parsed as the hour value using the current culture. An
                // empty or non-numeric value throws and leaves hours at 0; for example "8" gives 8
                // and "" gives 0.
                try { hours = decimal.Parse(GetFieldValue(currentEntity, m_categoryField)); }
                catch { }

                // Each generated row stores the source row's ID and the parent matrix GUID as
                // text, which ties it to both tables.
                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.PICKLISTITEMFIELDREF).SetValue(entity, currentEntity.ID.ToString());
                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.PICKLISTITEMENTITYNAME).SetValue(entity, guidOfParentEntity.ToString());
                // The parsed hours fill both CATEGORYREF and TDATTRIBCODESORT, while TDATTRIBCODE
                // is set to 1 on every row. Each descriptor is looked up again by display name for
                // every field of every row, and a missing one throws into the per-contact catch.
                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.CATEGORYREF).SetValue(entity, hours);
                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.SUBCATEGORYREF).SetValue(entity, GetFieldValue(currentEntity, m_subCategoryField));
                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.TDATTRIBCODE).SetValue(entity, 1.0M);
                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.TDATTRIBCODESORT).SetValue(entity, hours);

                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.SUBSUBCATEGORYREF).SetValue(entity, GetFieldValue(currentEntity, m_subSubCategoryField));
                GetPickListItemFieldDescriptorFromDisplayName(Properties.Resource.STARTTIMEREF).SetValue(entity, GetFieldValue(currentEntity, m_startTimeField));

                // The parent matrix record is reloaded for each row, and its contacts are copied
                // onto the new row before Update saves it.
                CustomSubEntity customSubEntity = m_matrixTable.GetCustomEntitiesByID(new SortCriteria[0], guidOfParentEntity)[0];
                entity.SetContacts(customSubEntity.GetContacts(new SortCriteria[0]));
                entity.Update();
            }
        }

        private MutableEntityFieldDescriptor GetPickListItemFieldDescriptorFromDisplayName(string displayName)
        {
            // Matches display names without regard to case over the data table's fields;
            // FirstOrDefault gives null when nothing matches.
            return m_matrixDataTableSubEntityManager.GetMutableEntityFieldDescriptors().Where(mefd => mefd.DisplayName.ToLower() == displayName.ToLower()).FirstOrDefault();
        }

        /// <summary>
        /// To retrieve the  field of parent entity
        /// </summary>
        /// <param name="parentEntity"></param>
        /// <param name="descriptor"></param>
        /// <returns></returns>
        private string GetFieldValue(Entity parentEntity, MutableEntityFieldDescriptor descriptor)
        {
            try
            {
                // Never returns null: a null value, a null descriptor or any read error gives an
                // empty string, which callers treat as no value.
                object src_GetValue = descriptor.GetValue(parentEntity);

                if (src_GetValue == null)
                    return "";
                else
                    return src_GetValue.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Dispose method for cleanup
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only when disposing managed resources;
            // base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Besides laying out the controls, this wires Shown to the main handler, which is where
        /// the whole run starts.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressWindow));
            this.label1 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = global::MideTro.ServiceMatrixGlobal.Properties.Resource.ProcessingInformation;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 37);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(443, 23);
            this.progressBar.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(123, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 13);
            this.label2.TabIndex = 2;
            // 
            // ProgressWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(471, 70);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = global::MideTro.ServiceMatrixGlobal.Properties.Resource.progresswindowname;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = global::MideTro.ServiceMatrixGlobal.Properties.Resource.ProgressWindowTitle;
            this.Load += new System.EventHandler(this.ProgressWindow_Load);
            this.Shown += new System.EventHandler(this.IsNotExistThenCreateContactTableMatrix);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
