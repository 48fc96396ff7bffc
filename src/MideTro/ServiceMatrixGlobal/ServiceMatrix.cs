/*
 * Adds behavior to the host CRM application: once licensed and once the Payroll, CM_Services and
 * CM_Services_New custom tables are found, it watches the ServiceName field of the current
 * contact. When that field changes to a value in the ServiceName pick list, it finds or creates
 * the contact's Payroll parent record, stores the name there, and rebuilds the contact's service
 * rows by copying every matching CM_Services_New template into CM_Services. If the parent is
 * marked active, it restores the previous name and shows a warning instead. OnActLogon must run
 * first, because it loads the managers and field descriptors every later handler reads and hooks
 * the events that drive the rest. It also adds a Tools menu command that opens a progress window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.PickLists;
using Act.Framework.Users;
using Act.UI;
using Act.UI.Core;
using Act.Framework.ComponentModel;
using Act.Framework.Entities;
using System.Collections;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using Act.Framework.Companies;
using MideTro.Plugin;
using MideTro.CustomTables;
using MideTro.Lic;

namespace MideTro.ServiceMatrixGlobal
{
    public class ServiceMatrix : CPlugin
    {
        /// <summary>
        /// Gates Alert; the constructor turns it on, so Alert dialogs are shown.
        /// </summary>
        private Boolean debug = false;
        private Boolean contactInitialized = false;
        /// <summary>
        /// Set by LoadCustomEntityManagers, and true only if all three descriptors and managers
        /// were found.
        /// </summary>
        private Boolean activated = false;
        /// <summary>
        /// Set just before the previous service name is written back to the contact, so the
        /// field-change event raised by that write is skipped once rather than handled as a new
        /// edit.
        /// </summary>
        private Boolean processing = false;

        /// <summary>
        /// Payroll table: per-contact parent record holding the service name and the active flag.
        /// </summary>
        private CustomEntityDescriptor parentCED;
        private CustomSubEntityManager<ActCustomEntity> parentCEM;
        /// <summary>
        /// CM_Services table: the contact's service rows, each pointing at its parent through the
        /// Payroll column.
        /// </summary>
        private CustomEntityDescriptor serviceCED;
        private CustomSubEntityManager<ActCustomEntity> serviceCEM;
        /// <summary>
        /// CM_Services_New table: templates whose ServiceName matches are copied into CM_Services.
        /// </summary>
        private CustomEntityDescriptor serviceNewCED;
        private CustomSubEntityManager<ActCustomEntity> serviceNewCEM;

        /// <summary>
        /// The contact whose FieldChanged event is currently subscribed; OnCurrentContactChanged
        /// swaps it.
        /// </summary>
        private Contact watchedContact;
        private ContactFieldDescriptor cfdServiceName;

        /// <summary>
        /// Looked up by display name in OnActLogon; each stays null if its table has no field of
        /// that name.
        /// </summary>
        private MutableEntityFieldDescriptor serviceName;
        private MutableEntityFieldDescriptor active;
        /// <summary>
        /// Holds the Payroll column of CM_Services, which stores the parent record's ID as text;
        /// deleteServices filters on it.
        /// </summary>
        private MutableEntityFieldDescriptor parentID;
        private MutableEntityFieldDescriptor priceOriginal;
        private MutableEntityFieldDescriptor priceDefault;
        private MutableEntityFieldDescriptor companyOrDepartment;
        private MutableEntityFieldDescriptor definitionType;

        private Act.UI.ActApplication m_objActApplication;


        public ServiceMatrix()
        {

            debug = true;
        }
        #region MainThread
        /// <summary>
        /// Returns without registering anything when the license is missing or inactive, or when
        /// any custom table cannot be loaded. The managers must load before the field lookups,
        /// since getParentField and its siblings iterate them.
        /// </summary>
        [STAThread]
        public void OnActLogon()
        {
            var licenseManager = MideTro.Lic.QLicenseManager.GetInstance;
            if (licenseManager == null || !licenseManager.IsLicenseActivated())
            {
                return;
            }

            LoadCustomEntityManagers();

            if (!activated)
                return;

            // The entry goes under the host menu bar's Tools menu, the part of the name before the dot.
            setCommandBarMenuItem("cmdTools.cmdSynchServices", "Update Service Date", false, new CommandHandler(OnSynchServices));

            // OnFieldChanged builds the lowercase "table.column" name of this descriptor to
            // recognise ServiceName edits.
            cfdServiceName = getCFD("ServiceName");

            this.serviceName = getParentField("ServiceName");
            this.active = getParentField("Active");
            this.parentID = getServiceField("Payroll");
            this.priceOriginal = getServiceNewField("PriceOriginal");
            this.priceDefault = getServiceNewField("PriceDefault");
            this.companyOrDepartment = getServiceNewField("CompanyOrDepartment");
            this.definitionType = getServiceNewField("DefinitionType");

            // The first contact watched is the logged-in user's own contact, not the current
            // contact.
            this.watchedContact = ActApp.ActFramework.CurrentUser.Contact;
            // Removing before adding keeps a single subscription if logon runs again; removing a
            // handler that was never added has no effect.
            watchedContact.Fields.FieldChanged -= new MutableEntity.FieldCollection.FieldChangedHandler(OnFieldChanged);
            watchedContact.Fields.FieldChanged += new MutableEntity.FieldCollection.FieldChangedHandler(OnFieldChanged);

            ActApp.CurrentContactChanged -= new EventHandler(OnCurrentContactChanged);
            ActApp.CurrentContactChanged += new EventHandler(OnCurrentContactChanged);
        }

        /// <summary>
        /// Opens the progress window modally, blocking the host UI until it closes; the window is
        /// handed the application object.
        /// </summary>
        private void OnSynchServices(string command)
        {
            ProgressWindow pw = new ProgressWindow();
            pw.ActApp = ActApp;
            pw.ShowDialog();
        }
        #endregion
        #region UpdateServices
        /// <summary>
        /// Moves the field-change subscription from the old contact to the newly current one.
        /// </summary>
        private void OnCurrentContactChanged(object sender, EventArgs e)
        {
            if (watchedContact != null)
                watchedContact.Fields.FieldChanged -= new MutableEntity.FieldCollection.FieldChangedHandler(OnFieldChanged);

            this.watchedContact = ActApp.ApplicationState.CurrentContact;
            // The first call watches the user's own contact again, the one OnActLogon subscribed;
            // later calls follow the current contact.
            if (!contactInitialized)
            {
                this.watchedContact = ActApp.ActFramework.CurrentUser.Contact;
                contactInitialized = true;
            }

            // With no current contact, nothing is watched until the next change.
            if (watchedContact == null)
                return;

            watchedContact.Fields.FieldChanged -= new MutableEntity.FieldCollection.FieldChangedHandler(OnFieldChanged);
            watchedContact.Fields.FieldChanged += new MutableEntity.FieldCollection.FieldChangedHandler(OnFieldChanged);
        }

        /// <summary>
        /// Runs for every field edit on the watched contact, but only the ServiceName field passes
        /// the check. For example, with TableName "Contact" and ColumnName "Svc", only a fieldName
        /// equal to "contact.svc" in any letter case goes further.
        /// </summary>
        private void OnFieldChanged(string fieldName)
        {
            // One-shot skip: the first event after a restore is ignored and the flag cleared,
            // whatever field it names.
            if (processing)
            {
                processing = false;
                return;
            }

            try
            {
                if (watchedContact != null && (fieldName.ToLower() == cfdServiceName.TableName.ToLower() + "." + cfdServiceName.ColumnName.ToLower()))
                {
                    // A Tab goes to whichever window has focus and leaves the edited field, and
                    // DoEvents processes queued messages, these included, before the field value is
                    // read.
                    SendKeys.SendWait("{TAB}");
                    Application.DoEvents();

                    // Reads from the application's current contact, which is the one updated below
                    // as well.
                    string serviceValue = getFieldValue(ActApp.ApplicationState.CurrentContact, cfdServiceName);

                    PickList groupList = ActApp.ActFramework.PickLists.GetPickListByName("ServiceName");
                    if (groupList != null)
                    {
                        foreach (PickListItem plItem in (CollectionBase)groupList.Items)
                        {
                            if (plItem == null)
                                continue;
                            if (plItem.Value == null)
                                continue;
                            // Compares without regard to case; every pick list item that matches
                            // runs the body, so duplicate items repeat the work.
                            if (plItem.Value.ToString().ToLower() != serviceValue.ToLower())
                                continue;

                            ActCustomEntity parentEntity = getParentEntity(ActApp.ApplicationState.CurrentContact);
                            if (parentEntity != null)
                            {
                                // An active parent blocks the change: the name stored on the
                                // parent is written back to the contact.
                                if (isActive(parentEntity.ID))
                                {
                                    string previousValue = getParentServiceName(parentEntity.ID);
                                    // With no stored name on the parent, nothing can be restored;
                                    // the new value stays on the contact and no rows are rebuilt.
                                    if (string.IsNullOrEmpty(previousValue))
                                        continue;

                                    // Set before SetValue and Update so the FieldChanged event
                                    // they cause is skipped.
                                    processing = true;
                                    MessageBox.Show("The services of this contact are active and can not be changed. The previous service has been restored.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    cfdServiceName.SetValue(ActApp.ApplicationState.CurrentContact, previousValue);
                                    ActApp.ApplicationState.CurrentContact.Update();
                                }
                                else
                                {
                                    // The parent takes the new name first; rebuildServices then
                                    // replaces its rows, checking the active flag again.
                                    setParentServiceName(parentEntity.ID, plItem.Value.ToString());
                                    rebuildServices(parentEntity.ID, plItem.Value.ToString());
                                }
                            }
                            else
                            {
                                // No parent yet: one is created and linked to the contact;
                                // Guid.Empty means no ID came back, and then no rows are built.
                                Guid newParentId = createParentEntity(ActApp.ApplicationState.CurrentContact, plItem.Value.ToString());
                                if (newParentId != Guid.Empty)
                                    rebuildServices(newParentId, plItem.Value.ToString());
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Picklist item is null", Name);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the handler; Alert shows it only while debug is set.
                Alert("Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns "" when the parent cannot be loaded or has no name, which the caller treats as
        /// nothing to restore.
        /// </summary>
        private string getParentServiceName(Guid parentId)
        {
            try
            {
                ActCustomEntity parentEntity = parentCEM.GetCustomEntitiesByID(new SortCriteria[0], new Guid[] { parentId })[0];
                return getFieldValue(parentEntity, serviceName);
            }
            catch
            {
            }
            return "";
        }
        #endregion
        #region CommandBar
        /// <summary>
        /// An existing command of the same name is removed first, so a repeated logon does not add
        /// a second entry. The button goes at index 2 among the sub-items of the control named by
        /// the part before the last dot. Any failure is swallowed, leaving the menu without the
        /// entry.
        /// </summary>
        private void setCommandBarMenuItem(string command, string caption, bool separator, CommandHandler handler)
        {
            try
            {
                if (commandExists(command))
                    removeCommand(command);

                CommandBarControl parentControl = ActApp.Explorer.CommandBarCollection["cmdMenuBarShortcuts"].ControlCollection[getParentControlName(command)];
                CommandBarButton button = new CommandBarButton(caption, caption, null, command, null, null);
                button.DisplayStyle = CommandBarControl.ItemDisplayStyle.ImageAndText;
                button.Icon = Properties.Resources.MenuIcon;
                button.HasSeparator = separator;
                ActApp.RegisterCommand(command, handler, RegisterType.Normal);
                parentControl.AddSubItem(button, 2);
            }
            catch
            {
            }
        }

        private bool commandExists(string command)
        {
            return ActApp.Explorer.CommandBarCollection["cmdMenuBarShortcuts"].ControlCollection[command] != null;
        }

        /// <summary>
        /// "cmdTools.cmdSynchServices" gives "cmdTools"; a name with no dot makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string getParentControlName(string command)
        {
            return command.Substring(0, command.LastIndexOf("."));
        }

        /// <summary>
        /// The command handler is revoked before its button is detached from the parent menu.
        /// </summary>
        private void removeCommand(string command)
        {
            ActApp.RevokeCommand(command);
            CommandBarControl control = ActApp.Explorer.CommandBarCollection["cmdMenuBarShortcuts"].ControlCollection[command];
            ActApp.Explorer.CommandBarCollection["cmdMenuBarShortcuts"].ControlCollection[getParentControlName(command)].RemoveSubItem(control);
        }
        #endregion
        #region Services
        /// <summary>
        /// Indexing [0] throws if no record has this ID; OnFieldChanged catches that.
        /// </summary>
        private void setParentServiceName(Guid parentId, string value)
        {
            ActCustomEntity parentEntity = parentCEM.GetCustomEntitiesByID(new SortCriteria[0], new Guid[] { parentId })[0];
            serviceName.SetValue(parentEntity, value);
            parentEntity.Update();
        }

        /// <summary>
        /// Links the new record to the contact and, on a best-effort basis, to the contact's
        /// company, then saves it and returns its new ID.
        /// </summary>
        private Guid createParentEntity(Contact contact, string value)
        {
            ActCustomEntity newRecord = parentCEM.CreateCustomEntity();
            newRecord.SetContacts(ActApp.ActFramework.Contacts.GetContactAsContactList(contact));

            try
            {
                if (contact.CompanyID != Guid.Empty)
                    newRecord.SetCompanies(ActApp.ActFramework.Companies.GetCompaniesByID(new SortCriteria[0], new Guid[] { contact.CompanyID }));
            }
            catch
            {
            }

            serviceName.SetValue(newRecord, value);
            newRecord.Update();
            return newRecord.ID;
        }

        /// <summary>
        /// Active parents are left untouched. Old rows are deleted before new ones are made, so the
        /// result holds only templates matching the current name.
        /// </summary>
        private void rebuildServices(Guid parentId, string value)
        {
            if (isActive(parentId))
                return;

            deleteServices(parentId);
            createServices(parentId, value);
        }

        /// <summary>
        /// The active field's text is compared with "true" without regard to case, so a stored
        /// boolean true ("True") counts. A missing parent or any error gives false.
        /// </summary>
        private bool isActive(Guid parentId)
        {
            try
            {
                ActCustomEntity parentEntity = parentCEM.GetCustomEntitiesByID(new SortCriteria[0], new Guid[] { parentId })[0];
                if (parentEntity != null)
                    return getFieldValue(parentEntity, active).ToLower() == "true";
            }
            catch
            {
            }
            return false;
        }

        private void createServices(Guid parentId, string value)
        {
            // LIKE with % on both sides matches by substring, so a value "Audit" also selects a
            // template named "Audit Plus".
            CustomEntityList<ActCustomEntity> list = serviceNewCEM.GetCustomEntities(new SortCriteria[0], new IFilterCriteria[]
            {
                new ComparisonFilterCriteria(serviceNewCEM.GetCustomEntityFieldDescriptor("ServiceName", FieldNameType.Display), ComparisonFilterCriteria.Operation.Like, "%" + value.ToString() + "%")
            });

            if (list == null)
                return;

            foreach (ActCustomEntity template in list)
            {
                ActCustomEntity newRecord = serviceCEM.CreateCustomEntity();

                // An unparseable or empty original price leaves 0.
                decimal priceD = 0;
                try
                {
                    priceD = Decimal.Parse(getFieldValue(template, priceOriginal));
                }
                catch { }

                // Service fields are looked up by display name for each row; a missing one returns
                // null, the SetValue call then throws, and the remaining templates are skipped.
                findServiceField("ServiceID").SetValue(newRecord, template.ID.ToString());
                findServiceField("Payroll").SetValue(newRecord, parentId.ToString());
                findServiceField("PriceOriginal").SetValue(newRecord, priceD);
                findServiceField("PriceDefault").SetValue(newRecord, getFieldValue(template, priceDefault));
                // Each new row starts with quantity 1 and a price equal to the parsed original
                // price.
                findServiceField("Quantity").SetValue(newRecord, 1.0m);
                findServiceField("Price").SetValue(newRecord, priceD);
                findServiceField("CompanyOrDepartment").SetValue(newRecord, getFieldValue(template, companyOrDepartment));
                findServiceField("DefinitionType").SetValue(newRecord, getFieldValue(template, definitionType));

                // The parent is reloaded for every template so its contacts can be copied onto the
                // new row.
                ActCustomEntity parentEntity = parentCEM.GetCustomEntitiesByID(new SortCriteria[0], new Guid[] { parentId })[0];
                newRecord.SetContacts(parentEntity.GetContacts(new SortCriteria[0]));

                newRecord.Update();
            }
        }

        /// <summary>
        /// Returns the first CM_Services field whose display name matches ignoring case, or null.
        /// </summary>
        private MutableEntityFieldDescriptor findServiceField(string displayName)
        {
            return serviceCEM.GetMutableEntityFieldDescriptors()
                .Where(x => x.DisplayName.ToLower() == displayName.ToLower())
                .FirstOrDefault();
        }

        /// <summary>
        /// Deletes every CM_Services row whose Payroll column equals parentId; an empty result does
        /// nothing.
        /// </summary>
        private void deleteServices(Guid parentId)
        {
            CustomEntityList<ActCustomEntity> list = serviceCEM.GetCustomEntities(new SortCriteria[0], new IFilterCriteria[]
            {
                new ComparisonFilterCriteria(parentID, ComparisonFilterCriteria.Operation.EqualTo, parentId)
            });

            if (list == null || list.Count == 0)
                return;

            foreach (ActCustomEntity service in list)
            {
                serviceCEM.DeleteCustomEntity(service);
            }
        }

        /// <summary>
        /// Returns the contact's first Payroll record, or null when there is none or the lookup
        /// fails.
        /// </summary>
        private ActCustomEntity getParentEntity(Contact contact)
        {
            try
            {
                CustomEntityList<ActCustomEntity> list = parentCEM.GetCustomSubEntities(contact, new SortCriteria[0], new IFilterCriteria[0]);
                if (list != null && list.Count > 0)
                    return list[0];
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True when the contact has a Payroll record with exactly this service name and the active
        /// flag set; any error gives false.
        /// </summary>
        private bool hasActiveService(Contact contact, string value)
        {
            try
            {
                CustomEntityList<ActCustomEntity> list = parentCEM.GetCustomSubEntities(contact, new SortCriteria[0], new IFilterCriteria[]
                {
                    new ComparisonFilterCriteria(serviceName, ComparisonFilterCriteria.Operation.EqualTo, value),
                    new ComparisonFilterCriteria(active, ComparisonFilterCriteria.Operation.EqualTo, true)
                });
                return list != null && list.Count > 0;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// A null value and any exception both yield "", so callers cannot tell an empty field from
        /// a failed read.
        /// </summary>
        [STAThread]
        private string getFieldValue(Entity entity, MutableEntityFieldDescriptor field)
        {
            try
            {
                if (field.GetValue(entity) == null) return "";
                else
                    return field.GetValue(entity).ToString();
            }
            catch (Exception)
            {
                    return "";
            }
        }

        /// <summary>
        /// Shows the message only while debug is set.
        /// </summary>
        public void Alert(string message)
        {
            if (debug)
                MessageBox.Show(message, "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Stops at the first missing descriptor or manager with activated false; anything loaded
        /// before that stays assigned.
        /// </summary>
        [STAThread]
        private void LoadCustomEntityManagers()
        {
            this.parentCED = ActApp.ActFramework.CustomEntities.GetEntityDescriptor("Payroll");
            if (this.parentCED == null)
            {
                this.activated = false;
                return;
            }
            this.parentCEM = ActApp.ActFramework.CustomEntities.GetSubEntityManager<ActCustomEntity>(this.parentCED);
            if (this.parentCEM == null)
            {
                this.activated = false;
                return;
            }

            this.serviceCED = ActApp.ActFramework.CustomEntities.GetEntityDescriptor("CM_Services");
            if (this.serviceCED == null)
            {
                this.activated = false;
                return;
            }
            this.serviceCEM = ActApp.ActFramework.CustomEntities.GetSubEntityManager<ActCustomEntity>(this.serviceCED);
            if (this.serviceCEM == null)
            {
                this.activated = false;
                return;
            }

            this.serviceNewCED = ActApp.ActFramework.CustomEntities.GetEntityDescriptor("CM_Services_New");
            if (this.serviceNewCED == null)
            {
                this.activated = false;
                return;
            }
            this.serviceNewCEM = ActApp.ActFramework.CustomEntities.GetSubEntityManager<ActCustomEntity>(this.serviceNewCED);
            if (this.serviceNewCEM == null)
            {
                this.activated = false;
                return;
            }

            this.activated = true;
        }

        /// <summary>
        /// Returns the first contact field whose display name matches ignoring case, or null when
        /// none does.
        /// </summary>
        [STAThread]
        private ContactFieldDescriptor getCFD(string name)
        {
            foreach (ContactFieldDescriptor contactFieldDescriptor in ActApp.ActFramework.Contacts.GetContactFieldDescriptors())
            {
                if (contactFieldDescriptor.DisplayName.ToLower().Equals(name.ToLower()))
                    return contactFieldDescriptor;
            }

            return null;
        }

        /// <summary>
        /// Same case-insensitive display-name match as getCFD, over the Payroll table's fields.
        /// </summary>
        private MutableEntityFieldDescriptor getParentField(string name)
        {
            foreach (MutableEntityFieldDescriptor x in parentCEM.GetCustomEntityFieldDescriptors())
            {
                if (x.DisplayName.ToLower().Equals(name.ToLower()))
                    return x;
            }
            return null;
        }

        /// <summary>
        /// Same match over the CM_Services fields.
        /// </summary>
        private MutableEntityFieldDescriptor getServiceField(string name)
        {
            foreach (MutableEntityFieldDescriptor x in serviceCEM.GetCustomEntityFieldDescriptors())
            {
                if (x.DisplayName.ToLower().Equals(name.ToLower()))
                    return x;
            }
            return null;
        }

        /// <summary>
        /// Same match over the CM_Services_New template fields.
        /// </summary>
        private MutableEntityFieldDescriptor getServiceNewField(string name)
        {
            foreach (MutableEntityFieldDescriptor x in serviceNewCEM.GetCustomEntityFieldDescriptors())
            {
                if (x.DisplayName.ToLower().Equals(name.ToLower()))
                    return x;
            }
            return null;
        }

        #region Properties

        /// <summary>
        /// Every handler reaches the host through this property, so it must be set before
        /// OnActLogon runs.
        /// </summary>
        public Act.UI.ActApplication ActApp
        {
            [STAThread]
            get
            { return this.m_objActApplication; }
            [STAThread]
            set
            { this.m_objActApplication = value; }
        }

        public string Name
        {
            [STAThread]
            get { return "Service Matrix"; }
        }

        public string Description
        {
            [STAThread]
            get { return "Handles the USERID management for the datachecker"; }
        }

        public string Author
        {
            [STAThread]
            get { return "Sam Example"; }
        }

        public string Version
        {
            [STAThread]
            get { return "1.0.0.0"; }
        }

        public UserControl ConfigurationInterface
        {
            [STAThread]
            get { return null; }
        }
        #endregion
        #region Lifetime

        public bool OnSave()
        {
            return true;
        }

        /// <summary>
        /// Does nothing; the event handlers added in OnActLogon stay subscribed.
        /// </summary>
        [STAThread]
        public void Dispose()
        {
        }

        #endregion

        /// <summary>
        /// Empty; the menu entry is added in OnActLogon instead.
        /// </summary>
        [STAThread]
        public void InitializeUI()
        {
        }
    }
}
