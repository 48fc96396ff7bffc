/*
 * Tests the ServiceMatrix plug-in's two jobs. The first rebuilds a contact's service parent and
 * line records when its ServiceName field changes. The second rebuilds service matrices and their
 * rows for the current contact list through a command under Tools. Tables are custom entities with
 * character fields, and the rows they get are derived from template tables. LogOn hooks OnActLogon
 * to the host's AfterLogon event so the plug-in sees tables created before logon. Dialogs.Answer
 * clicks the given buttons in order and returns the texts shown, which the tests compare.
 */
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using MideTro.ServiceMatrixGlobal;
using Xunit;

namespace MideTro.Tests
{
    public class ServiceMatrixTests
    {
        private static void LogOn(TestHost host)
        {
            var plugin = new ServiceMatrix { ActApp = host.App };
            // The licence is switched on and the handler attached before host.LogOn, so OnActLogon
            // runs as part of that logon.
            Licence.Set(true);
            host.App.AfterLogon += (sender, e) => plugin.OnActLogon();
            host.LogOn();
        }

        /// <summary>
        /// Every field is created as Character in the order given, and the returned manager creates
        /// and reads the entity's records.
        /// </summary>
        private static CustomSubEntityManager<CustomSubEntity> Table(TestHost host, string name, params string[] fields) =>
            host.Framework.CustomEntities.GetSubEntityManager<CustomSubEntity>(
                host.Framework.CustomEntities.AddEntity(name, fields.Select(f => (f, FieldDataType.Character)).ToArray()));

        /// <summary>A saved record with the table's fields in order, linked to the contacts if any is given.</summary>
        private static CustomSubEntity Add(CustomSubEntityManager<CustomSubEntity> table, ContactList contacts, params string[] values)
        {
            CustomSubEntity record = table.CreateCustomEntity();
            for (int i = 0; i < values.Length; i++)
            {
                // Values map by position, so values[0] goes to the first field descriptor; any
                // fields beyond the values given are left unset.
                table.GetCustomEntityFieldDescriptors()[i].SetValue(record, values[i]);
            }
            // Template records are passed null and stay unlinked to any contact.
            if (contacts != null)
            {
                record.SetContacts(contacts);
            }
            // Update saves the record, so later lookups find it.
            record.Update();
            return record;
        }

        private static object Value(CustomEntity record, string field) => record.CustomEntityFields[field, FieldNameType.Display];

        /// <summary>The three tables of the service-name rebuild; templates "Gold Care", "Day Gold", "Silver".</summary>
        private static (CustomSubEntityManager<CustomSubEntity> Parents, CustomSubEntityManager<CustomSubEntity> Lines) ServiceTables(TestHost host)
        {
            host.Framework.Contacts.AddField("ServiceName", "SERVICENAME", FieldDataType.Character);
            // The ServiceName pick list holds "Gold" and "Silver".
            host.Framework.PickLists.AddPickList("ServiceName", "Gold", "Silver");
            var parents = Table(host, "Payroll", "ServiceName", "Active");
            var lines = Table(host, "CM_Services", "Payroll", "ServiceID", "PriceOriginal", "PriceDefault", "Quantity", "Price", "CompanyOrDepartment", "DefinitionType");
            var templates = Table(host, "CM_Services_New", "ServiceName", "PriceOriginal", "PriceDefault", "CompanyOrDepartment", "DefinitionType");
            // "Gold Care" and "Day Gold" both contain "Gold" and "Silver" matches Silver; the
            // "n/a" price later reads as 0 on the built line.
            Add(templates, null, "Gold Care", "40.00", "45", "Care", "Hourly");
            Add(templates, null, "Day Gold", "n/a", "", "", "");
            Add(templates, null, "Silver", "5", "", "", "");
            return (parents, lines);
        }

        [Fact]
        public void LogonAddsTheCommandUnderToolsOnlyWhenAllThreeTablesExist()
        {
            using (var host = new TestHost())
            {
                ServiceTables(host);
                LogOn(host);
                // Exactly one entry is added under Tools, with this name and text.
                var entry = host.App.Explorer.CommandBarCollection["cmdMenuBarShortcuts"].ControlCollection["cmdTools"].Items.Single();
                Assert.Equal(("cmdTools.cmdSynchServices", "Update Service Date"), (entry.Name, entry.Text));
            }
            using (var host = new TestHost())
            {
                // Only two of the three tables exist here, so logon adds no entry.
                Table(host, "Payroll", "ServiceName", "Active");
                Table(host, "CM_Services", "Payroll");
                LogOn(host);
                Assert.Empty(host.App.Explorer.CommandBarCollection["cmdMenuBarShortcuts"].ControlCollection["cmdTools"].Items);
            }
        }

        [Fact]
        public void ServiceNameChangeMakesOrRenamesTheParentAndRebuildsItsLinesFromTheTemplatesThatContainIt()
        {
            using var host = new TestHost();
            var (parents, lines) = ServiceTables(host);
            LogOn(host);
            Contact alex = host.Demo.Administrator.Contact;
            // The contact gets a company so the new parent can be linked to it.
            alex.CompanyID = host.Framework.Companies.CreateCompany("Acme").ID;
            alex.Update();
            var serviceName = host.Framework.Contacts.GetContactFieldDescriptor("ServiceName", FieldNameType.Display);

            // The handler's SendKeys.SendWait("{TAB}") returns at once here and types nothing.
            Assert.Empty(Dialogs.Answer(() => serviceName.SetValue(alex, "gold"), "OK"));
            // The value typed as "gold" ends up on the parent as "Gold".
            CustomSubEntity parent = parents.GetCustomSubEntities(alex, null).Single();
            Assert.Equal("Gold", Value(parent, "ServiceName"));
            Assert.Equal("Acme", parent.GetCompanies().Single().Name);
            var built = lines.GetCustomSubEntities(alex, null).ToList();
            // Each built line stores the parent's ID, as a string, in its Payroll field.
            Assert.All(built, l => Assert.Equal(parent.ID.ToString(), Value(l, "Payroll")));
            // Lines follow the template order: "Gold Care" gives 40.00 and "Day Gold", priced
            // "n/a", gives 0; PriceDefault keeps the template text "45" and "".
            Assert.Equal(new object[] { 40.00m, 0m }, built.Select(l => Value(l, "Price")));
            Assert.Equal(new object[] { "45", "" }, built.Select(l => Value(l, "PriceDefault")));

            // Changing to Silver renames the one parent and replaces its lines with a single line
            // from the Silver template, priced 5.
            Assert.Empty(Dialogs.Answer(() => serviceName.SetValue(alex, "Silver"), "OK"));
            Assert.Equal("Silver", Value(parents.GetCustomSubEntities(alex, null).Single(), "ServiceName"));
            Assert.Equal(5m, Value(lines.GetCustomSubEntities(alex, null).Single(), "PriceOriginal"));
        }

        [Fact]
        public void AnActiveParentKeepsItsLinesAndThePreviousNameComesBackWithAWarning()
        {
            using var host = new TestHost();
            var (parents, lines) = ServiceTables(host);
            LogOn(host);
            Contact alex = host.Demo.Administrator.Contact;
            ContactList alexOnly = host.Framework.Contacts.GetContactAsContactList(alex);
            // A parent marked Active "True" with one line shows the locked case.
            CustomSubEntity parent = Add(parents, alexOnly, "Gold", "True");
            Add(lines, alexOnly, parent.ID.ToString());
            var serviceName = host.Framework.Contacts.GetContactFieldDescriptor("ServiceName", FieldNameType.Display);

            // Two OK answers are offered but only the warning appears, the field returns to
            // "Gold", and the existing line keeps its link to the parent.
            Assert.Equal(new[] { "Warning: The services of this contact are active and can not be changed. The previous service has been restored." },
                Dialogs.Answer(() => serviceName.SetValue(alex, "Silver"), "OK", "OK"));
            Assert.Equal("Gold", serviceName.GetValue(alex));
            Assert.Equal(parent.ID.ToString(), Value(lines.GetCustomSubEntities(alex, null).Single(), "Payroll"));

            // The restore's own change was swallowed once; the next real change is handled again.
            parent.CustomEntityFields["Active", FieldNameType.Display] = "";
            parent.Update();
            // Once Active is cleared, the change to Silver goes through and renames the same
            // parent object.
            Assert.Empty(Dialogs.Answer(() => serviceName.SetValue(alex, "Silver"), "OK"));
            Assert.Equal("Silver", Value(parent, "ServiceName"));
        }

        [Fact]
        public void AfterNoCurrentContactTheNextContactsServiceNameChangeIsHandled()
        {
            using var host = new TestHost();
            var (parents, _) = ServiceTables(host);
            LogOn(host);
            Contact bea = host.Framework.Contacts.GetContacts()[1];

            // Clearing the current contact and then selecting another one must not stop the next
            // field change from being handled.
            host.App.SetCurrentContact(null);
            host.App.SetCurrentContact(bea);
            host.Framework.Contacts.GetContactFieldDescriptor("ServiceName", FieldNameType.Display).SetValue(bea, "Silver");

            Assert.Equal("Silver", Value(parents.GetCustomSubEntities(bea, null).Single(), "ServiceName"));
        }

        /// <summary>The matrix tables that ProgressWindow reads; templates "Standard Week", "Standard Weekend", "Other".</summary>
        private static (CustomSubEntityManager<CustomSubEntity> Matrices, CustomSubEntityManager<CustomSubEntity> Rows) MatrixTables(TestHost host, bool pickList = true)
        {
            // The service tables are made first so that all three exist, and LogOn runs last so
            // the plug-in sees the matrix tables too.
            ServiceTables(host);
            host.Framework.Contacts.AddField("Service Table", "SERVICE_TABLE", FieldDataType.Character);
            if (pickList)
            {
                // The last test leaves this pick list out to reach the plug-in's message about it.
                host.Framework.PickLists.AddPickList("Service Table", "Standard");
            }
            var matrices = Table(host, "Service Matrix", "Service Table", "Locked");
            var rows = Table(host, "Service Matrix Data", "Service Matrix", "Pick List Item", "Hours", "Sub Category", "Attribute Code", "Attribute Code Sort", "Sub Sub Category", "Start Time");
            var templates = Table(host, "Service Matrix Contact", "Service Table", "Hours", "Sub Category", "Sub Sub Category", "Start Time");
            // "Standard Week" and "Standard Weekend" contain "Standard" and "Other" does not; the
            // "x" in Hours later reads as 0 on the built row.
            Add(templates, null, "Standard Week", "8", "Care", "Night", "08:00");
            Add(templates, null, "Standard Weekend", "x", "", "", "");
            Add(templates, null, "Other", "1", "", "", "");
            LogOn(host);
            return (matrices, rows);
        }

        private static Contact Contact(TestHost host, int index, string serviceTable)
        {
            Contact contact = host.Framework.Contacts.GetContacts()[index];
            // The field value is saved with Update so the plug-in reads it from the stored
            // contact.
            host.Framework.Contacts.GetContactFieldDescriptor("Service Table", FieldNameType.Display).SetValue(contact, serviceTable);
            contact.Update();
            return contact;
        }

        /// <summary>The registered "Update Service Date" entry under Tools.</summary>
        private static ToolStripMenuItem Entry(TestHost host) =>
            (ToolStripMenuItem)((ToolStripMenuItem)host.App.MainMenuStrip.Items["cmdTools"]).DropDownItems["cmdTools.cmdSynchServices"];

        [Fact]
        public void TheMenuCommandMakesOrRenamesEachListedContactsMatrixAndRebuildsItsRows()
        {
            using var host = new TestHost();
            var (matrices, rows) = MatrixTables(host);
            // Contacts 1 and 2 get "Standard"; contact 0, the administrator, keeps no value.
            Contact bea = Contact(host, 1, "Standard"), carl = Contact(host, 2, "Standard");
            // Carl already has an unlocked matrix named "Old" with one row, which the command must
            // reuse and rebuild.
            CustomSubEntity carlsMatrix = Add(matrices, host.Framework.Contacts.GetContactAsContactList(carl), "Old");
            Add(rows, host.Framework.Contacts.GetContactAsContactList(carl), carlsMatrix.ID.ToString());

            // The confirmation counts three contacts in the current list, and the run ends with
            // one success message.
            Assert.Equal(new[] { "Service Matrix: The service matrix of 3 contact(s) will be rebuilt. Do you want to go on?", "Service Matrix: The service matrix has been updated." },
                Dialogs.Answer(Entry(host).PerformClick, "Yes", "OK"));

            // The administrator, who has no Service Table value, gets no matrix.
            Assert.Empty(matrices.GetCustomSubEntities(host.Demo.Administrator.Contact, null));
            foreach (Contact contact in new[] { bea, carl })
            {
                CustomSubEntity matrix = matrices.GetCustomSubEntities(contact, null).Single();
                Assert.Equal("Standard", Value(matrix, "Service Table"));
                var built = rows.GetCustomSubEntities(contact, null);
                Assert.All(built, r => Assert.Equal(matrix.ID.ToString(), Value(r, "Service Matrix")));
                // Rows follow the template order: "Standard Week" gives 8 hours and "Standard
                // Weekend", with "x", gives 0.
                Assert.Equal(new object[] { 8m, 0m }, built.Select(r => Value(r, "Hours")));
                Assert.Equal(new object[] { "Care", "" }, built.Select(r => Value(r, "Sub Category")));
            }
            // Carl's matrix keeps its ID, so it was renamed rather than replaced.
            Assert.Equal(carlsMatrix.ID, matrices.GetCustomSubEntities(carl, null).Single().ID);
        }

        [Fact]
        public void ALockedMatrixKeepsItsRowsButTakesTheNewTableName()
        {
            using var host = new TestHost();
            var (matrices, rows) = MatrixTables(host);
            ContactList bea = host.Framework.Contacts.GetContactAsContactList(Contact(host, 1, "Standard"));
            // The matrix is marked Locked "True" and has one row.
            CustomSubEntity matrix = Add(matrices, bea, "Old", "True");
            CustomSubEntity row = Add(rows, bea, matrix.ID.ToString());
            // The current contact list holds only this contact, which is the list the command
            // works on.
            host.App.ApplicationState.CurrentContactList = bea;

            Dialogs.Answer(() => host.App.ExecuteCommand("cmdTools.cmdSynchServices"), "Yes", "OK");

            // The locked matrix takes the new table name, but its row keeps the same ID.
            Assert.Equal("Standard", Value(matrix, "Service Table"));
            Assert.Equal(row.ID, rows.GetCustomSubEntities(bea[0], null).Single().ID);
        }

        [Fact]
        public void AnEmptyContactListShowsItsMessageAndChangesNothing()
        {
            using var host = new TestHost();
            var (matrices, _) = MatrixTables(host);
            Contact(host, 1, "Standard");
            // The current list comes from a lookup with no criteria, which this test uses as the
            // empty contact list.
            host.App.ApplicationState.CurrentContactList = host.Framework.Lookups.LookupContactsReplace(new Act.Framework.Lookups.Criteria[0], false, false).GetContacts(null);

            // Only one message appears, with no confirmation before it, although two OK answers
            // are offered.
            Assert.Equal(new[] { "Service Matrix: Select at least one contact." },
                Dialogs.Answer(() => host.App.ExecuteCommand("cmdTools.cmdSynchServices"), "OK", "OK"));
            Assert.Empty(matrices.GetCustomEntities(null, null));
        }

        [Fact]
        public void WithoutTheServiceTablePickListTheRunEndsAtItsMessageAndChangesNothing()
        {
            using var host = new TestHost();
            // The Service Table pick list is not created here.
            var (matrices, rows) = MatrixTables(host, pickList: false);
            ContactList bea = host.Framework.Contacts.GetContactAsContactList(Contact(host, 1, "Standard"));
            CustomSubEntity matrix = Add(matrices, bea, "Old");
            CustomSubEntity row = Add(rows, bea, matrix.ID.ToString());

            // The run confirms and then stops at ProgressWindow's message; the third OK is spare.
            Assert.Equal(new[] { "Service Matrix: The service matrix of 3 contact(s) will be rebuilt. Do you want to go on?", "ProgressWindow: Please define the service table pick list." },
                Dialogs.Answer(Entry(host).PerformClick, "Yes", "OK", "OK"));
            // Nothing changed: the matrix keeps its old name, the row its ID, and still only one
            // matrix exists.
            Assert.Equal("Old", Value(matrix, "Service Table"));
            Assert.Equal(row.ID, rows.GetCustomSubEntities(bea[0], null).Single().ID);
            Assert.Single(matrices.GetCustomEntities(null, null));
        }
    }
}
