/*
 * Keeps a contact's business and home address fields copied into rows of a custom sub-entity, and
 * builds a mailing label and a salutation from them. OnActLogon checks the licence, loads the
 * settings, finds the sub-entity manager and all field descriptors, adds two menu commands and
 * starts watching field changes on a contact. A field change, the manual command and the selective
 * command all run the same steps: clear the preferred flags, rewrite the "Company" rows and the
 * "Home" rows (creating one when none exists), recompute the salutation, then build the label from
 * the row of the chosen type. The descriptors are shared state, set once at logon. The settings
 * are reloaded on every contact switch. m_bUpdating stops the field-change handler from reacting
 * while a bulk update is writing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.SupplementalFiles;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using MideTro.CustomTables;
using MideTro.Lic;
using App.Resources;
using ConfigStorage;

namespace MideTro.AddressGlobal
{
    public partial class AddressTable : MideTro.Plugin.CPlugin
    {
        /// <summary>
        /// Alert shows a message box only while this is true.
        /// </summary>
        private bool m_bShowAlerts = false;
        /// <summary>
        /// Starts false, so the first call to OnCurrentContactChanged watches the current user's
        /// own contact instead of the current contact, then sets this to true.
        /// </summary>
        private bool m_bSubscribed = false;
        private ucAddressPrefs ucAddressPreferences;
        /// <summary>
        /// Created in OnActLogon from the workgroup text path. config holds the settings it loads;
        /// LoadConfig replaces it and OnSave writes it back.
        /// </summary>
        private ConfigurationStore configFile;
        private ConfigurationItem config;
        /// <summary>
        /// Both are set by CheckSubscription. Every query, update and creation of address rows goes
        /// through the manager. While it is null, GetEntityFieldDescriptor returns null for every
        /// fdMulti descriptor.
        /// </summary>
        private CustomEntityDescriptor myCustomEntityDescriptor = null;
        private CustomSubEntityManager<ActCustomEntity> myMultiHomePeopleManager = null;

        /// <summary>
        /// The contact whose FieldChanged event is hooked. OnFieldChanged acts on this field, not
        /// on an argument, so it must point at the watched contact.
        /// </summary>
        private Contact contact = null;

        private ContactFieldDescriptor fdAddressType = null;
        private ContactFieldDescriptor fdLabelOverride = null;
        /// <summary>
        /// Columns of the sub-entity. Each "Company" or "Home" row holds one copy of the matching
        /// contact address set, written by SetBusinessLabel or SetHomeLabel.
        /// </summary>
        private MutableEntityFieldDescriptor fdMultiStreet1 = null;
        private MutableEntityFieldDescriptor fdMultiStreet2 = null;
        private MutableEntityFieldDescriptor fdMultiPostOfficeBox = null;
        private MutableEntityFieldDescriptor fdMultiCity = null;
        private MutableEntityFieldDescriptor fdMultiCountry = null;
        private MutableEntityFieldDescriptor fdMultiState = null;
        private MutableEntityFieldDescriptor fdMultiPostCode = null;
        private MutableEntityFieldDescriptor fdMultiAddressType = null;
        private MutableEntityFieldDescriptor fdMultiBusinessFlag = null;
        private MutableEntityFieldDescriptor fdMultiHomeFlag = null;
        /// <summary>
        /// Found under the display name "Label". It holds the boolean that marks the row chosen for
        /// the label, which ClearPreferredLabels and SetPreferredLabel filter and set.
        /// </summary>
        private MutableEntityFieldDescriptor fdMultiPreferred = null;

        /// <summary>
        /// True only when CheckSubscription found both the entity descriptor and its manager. It
        /// decides whether logon adds commands and hooks events.
        /// </summary>
        private bool m_bLabelsAvailable = false;
        /// <summary>
        /// Set during the bulk loops so that OnFieldChanged ignores changes the loop itself makes
        /// to each contact.
        /// </summary>
        private bool m_bUpdating = false;
        /// <summary>
        /// The name of the custom entity that CheckSubscription looks up. The constructor sets it
        /// to "Labels".
        /// </summary>
        private string sLabelsName;
        private ContactFieldDescriptor fdBusinessStreet1 = null;
        private ContactFieldDescriptor fdBusinessStreet2 = null;
        private ContactFieldDescriptor fdBusinessPostOfficeBox = null;
        private ContactFieldDescriptor fdBusinessCity = null;
        private ContactFieldDescriptor fdBusinessState = null;
        private ContactFieldDescriptor fdBusinessCountry = null;
        private ContactFieldDescriptor fdBusinessPostCode = null;
        private ContactFieldDescriptor fdBusinessTracked = null;
        private ContactFieldDescriptor fdLabel = null;
        private ContactFieldDescriptor fdPartnerFirstName = null;
        private ContactFieldDescriptor fdPartnerLastName = null;
        private ContactFieldDescriptor fdSalutation = null;
        private ContactFieldDescriptor fdSalutationOverride = null;
        private ContactFieldDescriptor fdHomeStreet1 = null;
        private ContactFieldDescriptor fdHomeStreet2 = null;
        private ContactFieldDescriptor fdHomePostOfficeBox = null;
        private ContactFieldDescriptor fdHomeCity = null;
        private ContactFieldDescriptor fdHomeState = null;
        private ContactFieldDescriptor fdHomeCountry = null;
        private ContactFieldDescriptor fdHomePostCode = null;

        /// <summary>
        /// The host application, given through the ActApp property. Every framework call in this
        /// class goes through it, so it must be set before OnActLogon runs.
        /// </summary>
        private Act.UI.ActApplication _ActApp;


        #region Methods

        /// <summary>
        /// Runs once per logon. After the licence check, the order matters: config has to exist
        /// before the preference controls are filled, and the manager has to exist before any
        /// fdMulti lookup.
        /// </summary>
        public void OnActLogon()
        {
            // Without activation nothing below runs, so config stays null and no commands or
            // events are added.
            if (!QLicenseManager.GetInstance.IsLicenseActivated())
                return;

            configFile = new ConfigurationStore(GetProgramDirectory());
            LoadConfig();
            // Has to come before the GetEntityFieldDescriptor calls, because those return null
            // while myMultiHomePeopleManager is null.
            CheckSubscription();

            // Copies the stored settings into the preferences control so it opens showing them;
            // OnSave reads them back from the same controls.
            ucAddressPreferences.ckbUpdateAddressLabelAutomatically.Checked = config.UpdateLabelAutomatically;
            ucAddressPreferences.rbBusinessAddress.Checked = config.UseBusinessAddress;
            ucAddressPreferences.rbHomeAddress.Checked = config.UseHomeAddress;

            // GetContactField matches display names without regard to case and returns null when
            // nothing matches, so any of these descriptors can end up null.
            fdAddressType = GetContactField("Type");
            fdBusinessStreet1 = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(284), true);
            fdBusinessStreet2 = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(340), true);
            fdBusinessPostOfficeBox = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(396), true);
            fdBusinessCity = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(452), true);
            fdBusinessState = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(506), true);
            fdBusinessCountry = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(562), true);
            fdBusinessPostCode = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(630), true);
            fdBusinessTracked = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(696), true);
            fdHomeStreet1 = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(746), true);
            fdHomeStreet2 = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(794), true);
            fdHomePostOfficeBox = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(842), true);
            fdHomeCity = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(890), true);
            fdHomeState = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(936), true);
            fdHomeCountry = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(984), true);
            fdHomePostCode = ActApp.ActFramework.Contacts.GetContactFieldDescriptor(GetResourceString(1044), true);
            fdLabelOverride = GetContactField(GetResourceString(1102));
            fdLabel = GetContactField("Label");
            fdPartnerFirstName = GetContactField(GetResourceString(1232));
            fdPartnerLastName = GetContactField(GetResourceString(1270));
            fdSalutation = GetContactField(GetResourceString(1302));
            fdSalutationOverride = GetContactField(GetResourceString(1342));

            // These are display names of sub-entity columns: "Street3" holds the post office box
            // and "Province" holds the state.
            fdMultiStreet1 = GetEntityFieldDescriptor("Street1");
            fdMultiStreet2 = GetEntityFieldDescriptor("Street2");
            fdMultiPostOfficeBox = GetEntityFieldDescriptor("Street3");
            fdMultiCity = GetEntityFieldDescriptor("City");
            fdMultiCountry = GetEntityFieldDescriptor("Country");
            fdMultiState = GetEntityFieldDescriptor("Province");
            fdMultiPostCode = GetEntityFieldDescriptor("Postal Code");
            fdMultiAddressType = GetEntityFieldDescriptor("Type");
            fdMultiBusinessFlag = GetEntityFieldDescriptor(GetResourceString(1520));
            fdMultiHomeFlag = GetEntityFieldDescriptor(GetResourceString(1542));
            fdMultiPreferred = GetEntityFieldDescriptor("Label");

            // Without the sub-entity, logon stops here: no commands and no event hook. The
            // descriptors above may still be null.
            if (!m_bLabelsAvailable)
                return;

            // Indices 0 and 1 place the selective command before the manual command under their
            // shared parent menu.
            AddCommand(GetResourceString(1568), GetResourceString(1722), LocalizedResources.GetSecondaryIcon(), false, SelectiveUpdate, 0);
            AddCommand(GetResourceString(1778), GetResourceString(1916), LocalizedResources.GetPrimaryIcon(), false, ManualUpdate, 1);

            ActApp.CurrentContactChanged += OnCurrentContactChanged;
            // Calling the handler directly with null arguments loads the settings and makes the
            // first subscription.
            OnCurrentContactChanged(null, null);
        }

        /// <summary>
        /// Returns the workgroup text-file path with a trailing backslash, so ConfigurationStore
        /// gets a directory path. For example, "C:\Data\Text" becomes "C:\Data\Text\", and a path
        /// already ending in "\" is returned as is.
        /// </summary>
        private string GetProgramDirectory()
        {
            string path = ActApp.ActFramework.SupplementalFileManager.Workgroup.GetTypePath(SupplementalType.Text, true);

            if (path.Substring(path.Length - 1, 1) != "\\")
                path = path + "\\";

            return path;
        }

        /// <summary>
        /// Runs the full update on every contact in the current list after a yes/no prompt, using
        /// the saved settings for the address type. A null or empty list only shows an error box.
        /// </summary>
        private void ManualUpdate(string command)
        {
            ContactList coll = ActApp.ApplicationState.CurrentContactList;
            if (coll != null && coll.Count > 0)
            {
                DialogResult rslt;
                rslt = MessageBox.Show("Apply Global Address Updates To All " + coll.Count.ToString() + " Contacts in Current List?", "Apply MideTro Address GLobal", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (rslt == DialogResult.Yes)
                {
                    // Maximum equals the contact count, and Value goes up before each contact, so
                    // the bar is full while the last contact is processed.
                    ProgressWindow frmProgress = new ProgressWindow();
                    frmProgress.progressBar1.Value = 0;
                    frmProgress.progressBar1.Maximum = coll.Count;
                    frmProgress.Show();
                    try
                    {
                        foreach (Contact listContact in coll)
                        {
                            frmProgress.progressBar1.Value++;
                            frmProgress.lblContact.Text = listContact.ToString();
                            // Lets the progress window repaint and show the label while the loop
                            // blocks the UI thread.
                            Application.DoEvents();
                            // Set inside the loop and cleared only after it. The catch does not
                            // rethrow, so the flag is also cleared after a failure.
                            m_bUpdating = true;
                            // The same steps as the selective update, with the configured address type.
                            ClearPreferredLabels(listContact);
                            UpdateBusinessLabels(GetBusinessLabels(listContact), listContact, config.UseBusinessAddress, config.UseHomeAddress);
                            UpdateHomeLabels(GetHomeLabels(listContact), listContact, config.UseBusinessAddress, config.UseHomeAddress);
                            UpdateSalutation(listContact);
                            // The label uses the "Company" row when UseBusinessAddress is set, and
                            // the "Home" row otherwise.
                            UpdateAddressLabel(config.UseBusinessAddress ? "Company" : "Home", listContact);
                        }
                        MessageBox.Show("Update Completed Successfully", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        // One failing contact ends the loop. Contacts already processed keep their
                        // changes, and the rest are skipped.
                        MessageBox.Show(ex.Message, "Global Address Update Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    frmProgress.Close();

                    m_bUpdating = false;
                }
            }
            else
            {
                MessageBox.Show("Manual Update Function Failed", "Global Address Update Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Like ManualUpdate, except the address type comes from a selector dialog instead of the
        /// settings. Its two radio buttons are passed as useBusiness and useHome.
        /// </summary>
        private void SelectiveUpdate(string command)
        {
            ContactList coll = ActApp.ApplicationState.CurrentContactList;
            if (coll != null && coll.Count > 0)
            {
                using AddressTypeSelectorForm frmSelect = new AddressTypeSelectorForm();
                // Only a Yes result from the dialog continues; any other result cancels without a
                // prompt.
                if (frmSelect.ShowDialog() != DialogResult.Yes)
                    return;

                DialogResult rslt;
                rslt = MessageBox.Show("Selective Update To " + coll.Count.ToString() + " Contacts in Current List?", "Apply MideTro Address Global", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (rslt == DialogResult.Yes)
                {
                    ProgressWindow frmProgress = new ProgressWindow();
                    frmProgress.progressBar1.Value = 0;
                    frmProgress.progressBar1.Maximum = coll.Count;
                    frmProgress.Show();
                    try
                    {
                        foreach (Contact listContact in coll)
                        {
                            frmProgress.progressBar1.Value++;
                            frmProgress.lblContact.Text = listContact.ToString();
                            Application.DoEvents();
                            m_bUpdating = true;

                            ClearPreferredLabels(listContact);
                            CustomEntityList<ActCustomEntity> myCLTemp = GetBusinessLabels(listContact);
                            UpdateBusinessLabels(myCLTemp, listContact, frmSelect.rbBusiness.Checked, frmSelect.rbHome.Checked);
                            myCLTemp = GetHomeLabels(listContact);
                            UpdateHomeLabels(myCLTemp, listContact, frmSelect.rbBusiness.Checked, frmSelect.rbHome.Checked);
                            UpdateSalutation(listContact);

                            // The label comes from the "Company" row only when the business option
                            // is checked. Otherwise "Home" is used, even if neither option is
                            // checked.
                            if (frmSelect.rbBusiness.Checked)
                            {
                                UpdateAddressLabel("Company", listContact);
                            }
                            else
                            {
                                UpdateAddressLabel("Home", listContact);
                            }
                        }
                        MessageBox.Show("Update Completed Successfully", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Plugin Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    frmProgress.Close();

                    m_bUpdating = false;
                }
            }
            else
            {
                MessageBox.Show("Manual Update Function Failed", "Plugin Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a multi-line label from the first sub-entity row whose type equals addressType.
        /// It writes the label and the type to the contact and saves it.
        /// </summary>
        private void UpdateAddressLabel(string addressType, Contact con)
        {
            // When the contact's label-override flag is set, the stored label and type are left
            // untouched.
            if ((bool)fdLabelOverride.GetValue(con))
                return;

            // sSpace separates the parts of a name and the city, state and post code. sJoin joins
            // the contact's name to the partner's name.
            string sSpace = GetResourceString(2930);
            string sJoin = GetResourceString(2956);

            CustomEntityList<ActCustomEntity> myCLTemp = myMultiHomePeopleManager.GetCustomSubEntities(con, new SortCriteria[0], new IFilterCriteria[] { new ComparisonFilterCriteria(fdMultiAddressType, ComparisonFilterCriteria.Operation.EqualTo, addressType) });
            // When no row of this type exists, the label and type are not changed.
            if (myCLTemp == null || myCLTemp.Count == 0)
                return;

            CustomSubEntity myCustomEntity = myCLTemp[0];
            string sStreet1 = GetField(fdMultiStreet1, myCustomEntity);
            string sStreet2 = GetField(fdMultiStreet2, myCustomEntity);
            string sStreet3 = GetField(fdMultiPostOfficeBox, myCustomEntity);
            string sCity = GetField(fdMultiCity, myCustomEntity);
            string sState = GetField(fdMultiState, myCustomEntity);
            string sCountry = GetField(fdMultiCountry, myCustomEntity);
            string sPostCode = GetField(fdMultiPostCode, myCustomEntity);
            string sCompany = con.Company;
            string sPartnerFirstName = GetField(fdPartnerFirstName, con);
            string sPartnerLastName = GetField(fdPartnerLastName, con);
            string sPartnerName = sPartnerFirstName + sSpace + sPartnerLastName;

            string myAddress = "";

            // There are three ways to start the label: a partner name on a non-company label, a
            // company label, or the contact's own text. The type is lower-cased, so "Company" and
            // "company" both match.
            if (!string.IsNullOrEmpty(sPartnerFirstName) && addressType.ToLower() != "company")
            {
                if (string.IsNullOrEmpty(con.ToString()))
                {
                    myAddress += sPartnerName;
                    myAddress += Environment.NewLine;
                }
                else
                {
                    string sFirstName = con.FirstName != null ? con.FirstName : "";
                    string sLastName = con.LastName != null ? con.LastName : "";

                    // When the contact has only a last name, or the partner has a last name, the
                    // label uses the contact's text and the partner's full name. Otherwise it
                    // shares the contact's last name: FirstName "Ann", LastName "Lee", partner
                    // "Bob" gives "Ann" + sJoin + "Bob" + sSpace + "Lee".
                    if ((sFirstName == "" && sLastName != "") || sPartnerLastName != "")
                        myAddress = myAddress + con.ToString() + sJoin + sPartnerFirstName + sSpace + sPartnerLastName;
                    else
                        myAddress = myAddress + sFirstName + sJoin + sPartnerFirstName + sSpace + sLastName;
                    myAddress += Environment.NewLine;
                }
            }
            else if (addressType.ToLower() == "company")
            {
                // A company label starts with the company line, then a line of a resource prefix
                // followed by the contact's text. Each line is added only when it is not empty.
                if (!string.IsNullOrEmpty(sCompany))
                {
                    myAddress += sCompany;
                    myAddress += Environment.NewLine;
                }
                if (!string.IsNullOrEmpty(con.ToString()))
                {
                    myAddress = myAddress + GetResourceString(2966) + con.ToString();
                    myAddress += Environment.NewLine;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(con.ToString()))
                {
                    myAddress += con.ToString();
                    myAddress += Environment.NewLine;
                }
            }

            // Each non-empty street line gets its own line. City, state and post code share one
            // line: "Springfield", "IL", "62701" give "Springfield" + sSpace + "IL" + sSpace +
            // "62701". Country comes last, with no newline after it.
            if (!string.IsNullOrEmpty(sStreet1))
            {
                myAddress += sStreet1;
                myAddress += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(sStreet2))
            {
                myAddress += sStreet2;
                myAddress += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(sStreet3))
            {
                myAddress += sStreet3;
                myAddress += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(sCity))
            {
                myAddress += sCity;
                myAddress += sSpace;
            }
            if (!string.IsNullOrEmpty(sState))
            {
                myAddress += sState;
                myAddress += sSpace;
            }
            // When the post code is empty, no newline is added here, so the country follows the
            // city or state on the same line.
            if (!string.IsNullOrEmpty(sPostCode))
            {
                myAddress += sPostCode;
                myAddress += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(sCountry))
            {
                myAddress += sCountry;
            }

            // The label and the type are both set before one Update saves the contact.
            fdLabel.SetValue(con, myAddress);
            fdAddressType.SetValue(con, addressType);
            con.Update();
        }

        /// <summary>
        /// Replaces any command of the same name. It finds the parent control through
        /// GetParentCommand on a named command bar, registers the handler and inserts the button at
        /// index. Any failure is swallowed, so logon goes on without that command.
        /// </summary>
        private void AddCommand(string command, string text, Icon icon, bool hasSeparator, Act.UI.CommandHandler handler, int index)
        {
            try
            {
                if (CommandExists(command))
                    RemoveCommand(command);

                Act.UI.Core.CommandBarControl parent = ActApp.Explorer.CommandBarCollection[GetResourceString(2982)].ControlCollection[GetParentCommand(command)];
                Act.UI.Core.CommandBarButton button = new Act.UI.Core.CommandBarButton(text, text, null, command, null, null);
                button.DisplayStyle = Act.UI.Core.CommandBarControl.ItemDisplayStyle.ImageAndText;
                if (icon != null)
                    button.Icon = icon;
                button.HasSeparator = hasSeparator;
                ActApp.RegisterCommand(command, handler, Act.UI.RegisterType.Default);
                parent.AddSubItem(button, index);
            }
            catch
            {
            }
        }

        private bool CommandExists(string command)
        {
            // Looks the name up in the same command bar collection that AddCommand and
            // RemoveCommand use.
            return ActApp.Explorer.CommandBarCollection[GetResourceString(2982)].ControlCollection[command] != null;
        }

        /// <summary>
        /// Returns the text before the last separator in the command name. If the separator is
        /// missing, LastIndexOf returns -1 and Substring throws, and the catch in AddCommand
        /// absorbs that.
        /// </summary>
        private string GetParentCommand(string command)
        {
            return command.Substring(0, command.LastIndexOf(GetResourceString(3016)));
        }

        /// <summary>
        /// Revokes the handler first, then removes the button from its parent menu.
        /// </summary>
        private void RemoveCommand(string command)
        {
            ActApp.RevokeCommand(command);
            Act.UI.Core.CommandBarControl control = ActApp.Explorer.CommandBarCollection[GetResourceString(2982)].ControlCollection[command];
            ActApp.Explorer.CommandBarCollection[GetResourceString(2982)].ControlCollection[GetParentCommand(command)].RemoveSubItem(control);
        }

        /// <summary>
        /// Reloads the settings each time, so settings saved in the preferences take effect on the
        /// next contact switch.
        /// </summary>
        private void OnCurrentContactChanged(object sender, EventArgs e)
        {
            LoadConfig();
            // The contact watched so far stops being watched, so only the current one rebuilds.
            if (contact != null)
                contact.Fields.FieldChanged -= OnFieldChanged;
            contact = ActApp.ApplicationState.CurrentContact;
            if (!m_bSubscribed)
            {
                contact = ActApp.ActFramework.CurrentUser.Contact;
                m_bSubscribed = true;
            }

            // Removing before adding leaves exactly one handler, even when this contact was
            // already hooked.
            contact.Fields.FieldChanged -= OnFieldChanged;
            contact.Fields.FieldChanged += OnFieldChanged;
        }

        /// <summary>
        /// A missing settings file gives default settings when Load returns null.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                config = configFile.Load();
                if (config == null)
                    config = new ConfigurationItem();
            }
            catch
            {
                // An unreadable file also yields default settings, unless some were loaded before.
                if (config == null)
                    config = new ConfigurationItem();
            }
        }

        /// <summary>
        /// fieldName is compared in upper case against keys built as TABLE + separator + COLUMN.
        /// The address fields are matched against the same resource strings used to find their
        /// descriptors at logon.
        /// </summary>
        private void OnFieldChanged(string fieldName)
        {
            try
            {
                // Changes made by the bulk loops are ignored here, so each contact is not rebuilt
                // a second time.
                if (m_bUpdating)
                    return;

                bool bChanged = false;
                string sPartnerFirstNameKey = fdPartnerFirstName.TableName.ToUpper() + GetResourceString(3022) + fdPartnerFirstName.ColumnName.ToUpper();
                string sPartnerLastNameKey = fdPartnerLastName.TableName.ToUpper() + GetResourceString(3022) + fdPartnerLastName.ColumnName.ToUpper();
                string sAddressTypeKey = fdAddressType.TableName.ToUpper() + GetResourceString(3022) + fdAddressType.ColumnName.ToUpper();
                string sBusinessTrackedKey = fdBusinessTracked.TableName.ToUpper() + GetResourceString(3022) + fdBusinessTracked.ColumnName.ToUpper();

                if (contact == null)
                    return;

                CustomEntityList<ActCustomEntity> myCLTemp = null;
                string sFieldName = fieldName.ToUpper();

                // A change to the resource-named field or to either partner name recomputes the
                // salutation, whether or not the automatic label update is on.
                if (sFieldName == GetResourceString(3028) || sFieldName == sPartnerFirstNameKey || sFieldName == sPartnerLastNameKey)
                    UpdateSalutation(contact);

                // With the automatic label update on, any change to a business or home address
                // field, a partner name, the tracked flag or the type rebuilds both address rows.
                if (config.UpdateLabelAutomatically && (sFieldName == GetResourceString(284) || sFieldName == GetResourceString(340) || sFieldName == GetResourceString(396)
                    || sFieldName == GetResourceString(452) || sFieldName == GetResourceString(506) || sFieldName == GetResourceString(562)
                    || sFieldName == GetResourceString(630) || sFieldName == GetResourceString(746) || sFieldName == GetResourceString(794)
                    || sFieldName == GetResourceString(842) || sFieldName == GetResourceString(890) || sFieldName == GetResourceString(936)
                    || sFieldName == GetResourceString(984) || sFieldName == GetResourceString(1044) || sFieldName == GetResourceString(3028)
                    || sFieldName == sBusinessTrackedKey || sFieldName == sPartnerFirstNameKey || sFieldName == sPartnerLastNameKey
                    || sFieldName == sAddressTypeKey))
                {
                    ClearPreferredLabels(contact);
                    // bChanged is set only when the rows were rebuilt, so the label and type steps
                    // below run only after a rebuild.
                    bChanged = true;
                    myCLTemp = GetBusinessLabels(contact);
                    UpdateBusinessLabels(myCLTemp, contact, config.UseBusinessAddress, config.UseHomeAddress);
                    myCLTemp = GetHomeLabels(contact);
                    UpdateHomeLabels(myCLTemp, contact, config.UseBusinessAddress, config.UseHomeAddress);
                }

                if (bChanged)
                {
                    string sType = GetField(fdAddressType, contact);
                    // An empty type is filled with "Company" or "Home" from the settings and
                    // saved. A type that is already set instead marks its own row as the preferred
                    // one.
                    if (string.IsNullOrEmpty(sType))
                    {
                        if (config.UseBusinessAddress)
                        {
                            fdAddressType.SetValue(contact, "Company");
                            sType = "Company";
                            contact.Update();
                        }
                        else
                        {
                            fdAddressType.SetValue(contact, "Home");
                            sType = "Home";
                            contact.Update();
                        }
                    }
                    else
                    {
                        SetPreferredLabel(contact, sType);
                    }

                    UpdateAddressLabel(sType, contact);

                    // When the user changed the type itself to something other than the configured
                    // default, the override is set after this label was written. For example, with
                    // business configured, choosing "Home" builds the Home label once, and later
                    // UpdateAddressLabel calls return early.
                    if (sFieldName == sAddressTypeKey)
                    {
                        string sDefaultType;
                        if (config.UseBusinessAddress)
                            sDefaultType = "company";
                        else
                            sDefaultType = "home";

                        if (sType.ToLower() != sDefaultType)
                            fdLabelOverride.SetValue(contact, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text goes to Alert, which shows it only when m_bShowAlerts is set.
                Alert(ex.ToString());
            }
        }

        /// <summary>
        /// Clears every preferred flag, then flags only the first row of the given type. If no such
        /// row exists, none is flagged.
        /// </summary>
        private void SetPreferredLabel(Contact con, string addressType)
        {
            ClearPreferredLabels(con);
            CustomSubEntity myCustomEntity = null;
            CustomEntityList<ActCustomEntity> myCLTemp = myMultiHomePeopleManager.GetCustomSubEntities(con, new SortCriteria[0], new IFilterCriteria[] { new ComparisonFilterCriteria(fdMultiAddressType, ComparisonFilterCriteria.Operation.EqualTo, addressType) });
            if (myCLTemp != null && myCLTemp.Count > 0)
            {
                myCustomEntity = myCLTemp[0];
                fdMultiAddressType.SetValue(myCustomEntity, addressType);
                fdMultiPreferred.SetValue(myCustomEntity, true);
                myCustomEntity.Update();
            }
        }

        /// <summary>
        /// Chooses the contact's first name, then the last name, then the partner's first name
        /// alone, and adds sJoin and the partner's name when one exists. FirstName "Ann" with
        /// partner "Bob" gives "Ann" + sJoin + "Bob". The checks are for null, not empty, so an
        /// empty first name still wins over the last name.
        /// </summary>
        private void UpdateSalutation(Contact con)
        {
            if ((bool)fdSalutationOverride.GetValue(con))
                return;

            string sPartnerFirstName = GetField(fdPartnerFirstName, con);
            string sSalutation;

            if (con.FirstName != null)
            {
                if (sPartnerFirstName == "")
                    sSalutation = con.FirstName;
                else
                    sSalutation = con.FirstName + GetResourceString(2956) + sPartnerFirstName;
            }
            else if (con.LastName != null)
            {
                if (sPartnerFirstName == "")
                    sSalutation = con.LastName;
                else
                    sSalutation = con.LastName + GetResourceString(2956) + sPartnerFirstName;
            }
            else
            {
                sSalutation = sPartnerFirstName;
            }

            fdSalutation.SetValue(con, sSalutation);
            con.Update();
        }

        /// <summary>
        /// Sets the flag to false on each flagged row and saves it. A failed query is swallowed and
        /// leaves the flags as they were.
        /// </summary>
        private void ClearPreferredLabels(Contact con)
        {
            CustomEntityList<ActCustomEntity> myCLTemp = null;
            try
            {
                myCLTemp = myMultiHomePeopleManager.GetCustomSubEntities(con, new SortCriteria[0], new IFilterCriteria[] { new ComparisonFilterCriteria(fdMultiPreferred, ComparisonFilterCriteria.Operation.EqualTo, true) });
                if (myCLTemp != null)
                {
                    foreach (ActCustomEntity myCustomEntity in myCLTemp)
                    {
                        fdMultiPreferred.SetValue(myCustomEntity, false);
                        myCustomEntity.Update();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the home fields into every existing "Home" row. When there is none, it creates
        /// one row, links it to the contact and marks it with the home flag.
        /// </summary>
        private void UpdateHomeLabels(CustomEntityList<ActCustomEntity> myCLTemp, Contact con, bool useBusiness, bool useHome)
        {
            if (myCLTemp != null && myCLTemp.Count > 0)
            {
                foreach (CustomEntity myCustomEntity in myCLTemp)
                {
                    SetHomeLabel(myCustomEntity, con, useBusiness, useHome);
                }
            }
            else
            {
                // A new contact is saved first so that the row can be linked to it.
                if (con.IsNew)
                    con.Update();
                ActCustomEntity myCustomEntity = myMultiHomePeopleManager.CreateCustomEntity();
                ContactList contactTemp = ActApp.ActFramework.Contacts.GetContactAsContactList(con);
                myCustomEntity.SetContacts(contactTemp);
                fdMultiHomeFlag.SetValue(myCustomEntity, true);
                SetHomeLabel(myCustomEntity, con, useBusiness, useHome);
            }
        }

        /// <summary>
        /// Works the same way as UpdateHomeLabels for the "Company" rows and the business flag.
        /// </summary>
        private void UpdateBusinessLabels(CustomEntityList<ActCustomEntity> myCLTemp, Contact con, bool useBusiness, bool useHome)
        {
            if (myCLTemp != null && myCLTemp.Count > 0)
            {
                foreach (CustomEntity myCustomEntity in myCLTemp)
                {
                    SetBusinessLabel(myCustomEntity, con, useBusiness, useHome);
                }
            }
            else
            {
                if (con.IsNew)
                    con.Update();
                ActCustomEntity myCustomEntity = myMultiHomePeopleManager.CreateCustomEntity();
                myCustomEntity.SetContacts(ActApp.ActFramework.Contacts.GetContactAsContactList(con));
                fdMultiBusinessFlag.SetValue(myCustomEntity, true);
                SetBusinessLabel(myCustomEntity, con, useBusiness, useHome);
            }
        }

        /// <summary>
        /// Copies the business fields into the row and sets its type to "Company". When useBusiness
        /// is set, the row is flagged preferred and every "Home" row is unflagged and saved before
        /// this row is saved.
        /// </summary>
        private void SetBusinessLabel(CustomEntity ent, Contact con, bool useBusiness, bool useHome)
        {
            fdMultiStreet1.SetValue(ent, GetField(fdBusinessStreet1, con));
            fdMultiStreet2.SetValue(ent, GetField(fdBusinessStreet2, con));
            fdMultiPostOfficeBox.SetValue(ent, GetField(fdBusinessPostOfficeBox, con));
            fdMultiCity.SetValue(ent, GetField(fdBusinessCity, con));
            fdMultiCountry.SetValue(ent, GetField(fdBusinessCountry, con));
            fdMultiState.SetValue(ent, GetField(fdBusinessState, con));
            fdMultiPostCode.SetValue(ent, GetField(fdBusinessPostCode, con));
            fdMultiAddressType.SetValue(ent, "Company");

            if (useBusiness)
            {
                fdMultiPreferred.SetValue(ent, true);
                CustomEntityList<ActCustomEntity> myCLTemp = GetHomeLabels(con);
                if (myCLTemp != null)
                {
                    foreach (ActCustomEntity myCustomEntity in myCLTemp)
                    {
                        fdMultiPreferred.SetValue(myCustomEntity, false);
                        myCustomEntity.Update();
                    }
                }
            }

            ent.Update();
        }

        /// <summary>
        /// Does the same for the home fields and the "Home" type. Callers run the home pass after
        /// the business pass, so with useHome set, the Home row is the one left flagged.
        /// </summary>
        private void SetHomeLabel(CustomEntity ent, Contact con, bool useBusiness, bool useHome)
        {
            fdMultiStreet1.SetValue(ent, GetField(fdHomeStreet1, con));
            fdMultiStreet2.SetValue(ent, GetField(fdHomeStreet2, con));
            fdMultiPostOfficeBox.SetValue(ent, GetField(fdHomePostOfficeBox, con));
            fdMultiCity.SetValue(ent, GetField(fdHomeCity, con));
            fdMultiCountry.SetValue(ent, GetField(fdHomeCountry, con));
            fdMultiState.SetValue(ent, GetField(fdHomeState, con));
            fdMultiPostCode.SetValue(ent, GetField(fdHomePostCode, con));
            fdMultiAddressType.SetValue(ent, "Home");

            if (useHome)
            {
                fdMultiPreferred.SetValue(ent, true);
                CustomEntityList<ActCustomEntity> myCLTemp = GetBusinessLabels(con);
                if (myCLTemp != null)
                {
                    foreach (ActCustomEntity myCustomEntity in myCLTemp)
                    {
                        fdMultiPreferred.SetValue(myCustomEntity, false);
                        myCustomEntity.Update();
                    }
                }
            }

            ent.Update();
        }

        /// <summary>
        /// Rows whose type equals "Company". Unlike GetHomeLabels, a failing query throws back to
        /// the caller here.
        /// </summary>
        private CustomEntityList<ActCustomEntity> GetBusinessLabels(Contact con)
        {
            return myMultiHomePeopleManager.GetCustomSubEntities(con, new SortCriteria[0], new IFilterCriteria[] { new ComparisonFilterCriteria(fdMultiAddressType, ComparisonFilterCriteria.Operation.EqualTo, "Company") });
        }

        private CustomEntityList<ActCustomEntity> GetHomeLabels(Contact con)
        {
            CustomEntityList<ActCustomEntity> myCLTemp = null;
            try
            {
                myCLTemp = myMultiHomePeopleManager.GetCustomSubEntities(con, new SortCriteria[0], new IFilterCriteria[] { new ComparisonFilterCriteria(fdMultiAddressType, ComparisonFilterCriteria.Operation.EqualTo, "Home") });
            }
            catch
            {
            }
            return myCLTemp;
        }

        /// <summary>
        /// Returns "" for a null value or any exception, so callers can test with IsNullOrEmpty or
        /// compare with "".
        /// </summary>
        private string GetField(MutableEntityFieldDescriptor fd, Act.Framework.Entities.Entity ent)
        {
            try
            {
                object objField = fd.GetValue(ent);
                if (objField == null)
                    return "";
                return objField.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public void Alert(string s)
        {
            if (m_bShowAlerts)
                MessageBox.Show(s);
        }

        /// <summary>
        /// Looks up the sub-entity by sLabelsName and its manager. m_bLabelsAvailable ends up true
        /// only when both are found.
        /// </summary>
        private void CheckSubscription()
        {
            myCustomEntityDescriptor = ActApp.ActFramework.CustomEntities.GetEntityDescriptor(sLabelsName);
            if (myCustomEntityDescriptor == null)
            {
                m_bLabelsAvailable = false;
                return;
            }

            myMultiHomePeopleManager = ActApp.ActFramework.CustomEntities.GetSubEntityManager<ActCustomEntity>(myCustomEntityDescriptor);
            if (myMultiHomePeopleManager != null)
                m_bLabelsAvailable = true;
            else
                m_bLabelsAvailable = false;
        }

        /// <summary>
        /// A linear search that returns the first descriptor whose display name matches without
        /// regard to case, or null.
        /// </summary>
        private ContactFieldDescriptor GetContactField(string displayName)
        {
            foreach (ContactFieldDescriptor fd in ActApp.ActFramework.Contacts.GetContactFieldDescriptors())
            {
                if (fd.DisplayName.ToLower().Equals(displayName.ToLower()))
                    return fd;
            }
            return null;
        }

        /// <summary>
        /// The same search over the sub-entity's columns. It returns null while no manager is
        /// loaded.
        /// </summary>
        private MutableEntityFieldDescriptor GetEntityFieldDescriptor(string displayName)
        {
            if (myMultiHomePeopleManager == null)
                return null;

            foreach (MutableEntityFieldDescriptor fd in myMultiHomePeopleManager.GetCustomEntityFieldDescriptors())
            {
                if (fd.DisplayName.ToLower().Equals(displayName.ToLower()))
                    return fd;
            }
            return null;
        }

        private static string GetResourceString(int id)
        {
            return ResourceProvider.pf(id);
        }

        public Act.UI.ActApplication ActApp
        {
            get { return this._ActApp; }
            set { this._ActApp = value; }
        }
        public string Name
        {
            get
            {
                return "AddressGlobal";
            }
        }


        public string Description
        {
            get
            {
                return "Address plugin to configure Act! 16 address structure in accordance with the Universal Postal Union (http://www.upu.int/suggest_improvements/en/http_wwwupuint_article_3)";
            }
        }

        public string Author
        {
            get
            {
                return "vendor.example / Jane Doe";
            }
        }

        public string Version
        {
            get
            {
                return "1.5.1.0";
            }
        }

        /// <summary>
        /// Only administrators get the preferences control; for everyone else the host receives
        /// null.
        /// </summary>
        public System.Windows.Forms.UserControl ConfigurationInterface
        {
            get
            {
                if (IsAdministrator())
                    return ucAddressPreferences;
                else
                    return null;
            }
        }

        public bool IsAdministrator()
        {
            // Compares the current user's role ID with the administrator role ID.
            if ((ActApp.ActFramework.CurrentUser.Role.RoleID == ActApp.ActFramework.Roles.Role_Administrator.RoleID))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Non-administrators get false and nothing is saved. Any exception also gives false.
        /// </summary>
        public bool OnSave()
        {
            bool bolReturn = true;
            try
            {
                if (IsAdministrator())
                {
                    // The values are copied from the preferences control into config and written
                    // out. Running handlers pick them up at the next LoadConfig.
                    config.UpdateLabelAutomatically = ucAddressPreferences.ckbUpdateAddressLabelAutomatically.Checked;
                    config.UseBusinessAddress = ucAddressPreferences.rbBusinessAddress.Checked;
                    config.UseHomeAddress = ucAddressPreferences.rbHomeAddress.Checked;
                    configFile.Save(config);
                }
                else
                    bolReturn = false;
            }
            catch
            {
                // A failure while saving is reported to the host as not saved.
                return false;
            }
            return bolReturn;
        }

        public void Dispose()
        {
        }

        public void InitializeUI()
        {
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Creates the preferences control and sets the entity name before registering, so both
        /// exist by the time OnActLogon reads them.
        /// </summary>
        public AddressTable()
        {
            ucAddressPreferences = new ucAddressPrefs();
            sLabelsName = "Labels";
            RegisterPlugin(this);
        }
        #endregion
    }

}
