/*
 * Exercises the AddressGlobal plug-in (AddressTable) against a TestHost. Each test builds a host,
 * and LogOn adds the contact fields under their hidden names plus the "Labels" custom table, then
 * logs the admin on so the plug-in's OnActLogon runs. The helpers set and save contact fields by
 * display name, read a contact's "Labels" rows back as joined strings, and call the plug-in's
 * private update commands while scripted answers close the dialogs they open. The tests cover
 * saving preferences and limiting them to administrators, the manual update of the current list,
 * failure on an empty list, and the selective update's success, kept override, failure and cancel
 * paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;
using MideTro.AddressGlobal;
using MideTro.CustomTables;
using Xunit;

namespace MideTro.Tests
{
    public class AddressGlobalTests
    {
        // The contact fields AddressGlobal finds by hidden name: business 284..696, home 746..1044,
        // label override 1102, partner first/last 1232/1270, salutation 1302 and its override 1342.
        private static readonly int[] Hidden = { 284, 340, 396, 452, 506, 562, 630, 696, 746, 794, 842, 890, 936, 984, 1044, 1102, 1232, 1270, 1302, 1342 };

        /// <summary>Adds AddressGlobal's fields (but the missing one) and its "Labels" table, then logs the admin on with the licence, as the host joins the plug-in.</summary>
        private static AddressTable LogOn(TestHost host, int missingField = 0)
        {
            ContactManager contacts = host.Framework.Contacts;
            // The default of 0 matches no id in Hidden, so every field is added; passing an id
            // leaves that field out so a test can make the plug-in's look-up of it fail.
            foreach (int id in Hidden.Where(id => id != missingField))
            {
                // Ids 1102 and 1342 are the two override flags, so they are Yes/No fields; all the
                // others hold text.
                contacts.AddField($"pf({id})", $"PF{id}", id == 1102 || id == 1342 ? FieldDataType.YesNo : FieldDataType.Character);
            }
            contacts.AddField("Type", "TYPE", FieldDataType.Character);
            contacts.AddField("Label", "LABEL", FieldDataType.Memo);
            // Eight text columns, then three Yes/No ones; Rows reads the Yes/No "Label" column as
            // the preferred flag, which shows as True or False.
            host.Framework.CustomEntities.AddEntity("Labels", new[] { "Street1", "Street2", "Street3", "City", "Country", "Province", "Postal Code", "Type" }
                .Select(n => (n, FieldDataType.Character)).Concat(new[] { "pf(1520)", "pf(1542)", "Label" }.Select(n => (n, FieldDataType.YesNo))).ToArray());
            var plugin = new AddressTable { ActApp = host.App };
            Licence.Set(true);
            // The handler is attached before host.LogOn so the plug-in's OnActLogon runs during
            // log-on, as it would under the host.
            host.App.AfterLogon += (sender, e) => plugin.OnActLogon();
            host.LogOn();
            return plugin;
        }

        private static MutableEntityFieldDescriptor Field(TestHost host, string name) => host.Framework.Contacts.GetContactFieldDescriptor(name, FieldNameType.Display);

        /// <summary>Sets the contact's fields, given as name, value, name, value ..., and saves it.</summary>
        private static void Set(TestHost host, Contact contact, params object[] values)
        {
            // Values come in name/value pairs; an odd count makes values[i + 1] throw.
            for (int i = 0; i < values.Length; i += 2)
            {
                Field(host, (string)values[i]).SetValue(contact, values[i + 1]);
            }
            // The contact is saved once, after all the pairs are set.
            contact.Update();
        }

        /// <summary>
        /// Indexes the contacts in the order GetContacts returns them; the assertions show index 0
        /// is Alex and index 2 is Carl Clark.
        /// </summary>
        private static Contact Contact(TestHost host, int index) => host.Framework.Contacts.GetContacts()[index];

        /// <summary>The contact's saved "Labels" rows as Type|Street1|City|preferred.</summary>
        private static IEnumerable<string> Rows(TestHost host, Contact contact) =>
            host.Framework.CustomEntities.GetSubEntityManager<ActCustomEntity>(host.Framework.CustomEntities.GetEntityDescriptor("Labels"))
                .GetCustomSubEntities(contact, new SortCriteria[0])
                .Select(r => string.Join("|", new[] { "Type", "Street1", "City", "Label" }.Select(n => r.CustomEntityFields[n, FieldNameType.Display])));

        /// <summary>
        /// Runs the private SelectiveUpdate command with an empty argument, with the given answers
        /// for its dialogs, and returns the list the tests check as the answered dialogs.
        /// </summary>
        private static List<string> Selective(AddressTable plugin, params string[] buttons) =>
            Dialogs.Answer(() => Private.Call(plugin, "SelectiveUpdate", ""), buttons);

        /// <summary>Alex Admin, alone in the current list, with a company, business and home address.</summary>
        private static Contact Alex(TestHost host)
        {
            // Contact 0 gets a company, a business address (street, city, province, postal code,
            // country) and a home street and city.
            Contact alex = Contact(host, 0);
            alex.Company = "Acme";
            Set(host, alex, "pf(284)", "1 Main St", "pf(452)", "Ottawa", "pf(506)", "ON", "pf(630)", "K1P", "pf(562)", "Canada",
                "pf(746)", "5 Oak Ave", "pf(890)", "Hull");
            // With Alex alone in the current list, the selective update touches only him.
            host.App.ApplicationState.CurrentContactList = host.Framework.Contacts.GetContactAsContactList(alex);
            return alex;
        }

        [Fact]
        public void PreferencesShowTheDefaultsSaveToTheTextFolderAndAreOnlyForAdministrators()
        {
            using var host = new TestHost();
            AddressTable plugin = LogOn(host);
            // Before anything is saved, the page shows the defaults: automatic label update on and
            // the home address chosen.
            var page = (ucAddressPrefs)plugin.ConfigurationInterface;
            Assert.True(page.ckbUpdateAddressLabelAutomatically.Checked);
            Assert.True(page.rbHomeAddress.Checked);
            Assert.False(page.rbBusinessAddress.Checked);

            page.ckbUpdateAddressLabelAutomatically.Checked = false;
            page.rbBusinessAddress.Checked = true;
            // For the admin, OnSave returns true and writes settings.as into the host folder's
            // Text directory.
            Assert.True(plugin.OnSave());
            Assert.True(File.Exists(Path.Combine(host.Folder, "Text", "settings.as")));

            // A new plug-in that only went through OnActLogon shows the saved choices, so they are
            // read back from the file rather than kept in the first instance.
            var again = new AddressTable { ActApp = host.App };
            again.OnActLogon();
            page = (ucAddressPrefs)again.ConfigurationInterface;
            Assert.False(page.ckbUpdateAddressLabelAutomatically.Checked);
            Assert.True(page.rbBusinessAddress.Checked);

            // For a standard user there is no preferences page, and OnSave returns false.
            host.LogOnStandardUser();
            Assert.Null(again.ConfigurationInterface);
            Assert.False(again.OnSave());
        }

        [Fact]
        public void ManualUpdateRebuildsEachSalutationRowsAndLabelWithProgressAndHonoursTheOverride()
        {
            using var host = new TestHost();
            AddressTable plugin = LogOn(host);
            // Contact 0 gets a partner first name and a home address; contact 2 turns its
            // salutation override on and sets its own salutation.
            Set(host, Contact(host, 0), "pf(1232)", "Pat", "pf(746)", "5 Oak Ave", "pf(890)", "Hull");
            Set(host, Contact(host, 2), "pf(1342)", true, "pf(1302)", "Dear Carl");
            ProgressWindow progress = null;
            // The timer checks the open forms every 20 ms while the update runs and keeps the
            // first ProgressWindow it finds, so its bar and contact label can be read once the
            // update is done.
            using var watch = new Timer { Interval = 20 };
            watch.Tick += (sender, e) => progress ??= Application.OpenForms.OfType<ProgressWindow>().FirstOrDefault();
            watch.Start();

            // Yes confirms the update for the whole list, and OK closes the completion message.
            List<string> answered = Dialogs.Answer(() => Private.Call(plugin, "ManualUpdate", ""), "Yes", "OK");

            Assert.Equal(new[] { "Apply MideTro Address GLobal: Apply Global Address Updates To All 3 Contacts in Current List?", ": Update Completed Successfully" }, answered);
            // Contact 0's salutation joins Alex, the stub's text and the partner name, Bea gets
            // her first name, and Carl keeps "Dear Carl" because his override is on.
            Assert.Equal(new object[] { "Alexpf(2956)Pat", "Bea", "Dear Carl" }, host.Framework.Contacts.GetContacts().Select(c => Field(host, "pf(1302)").GetValue(c)));
            // The configured default is the home address.
            Assert.Equal(new[] { "Company|||False", "Home|5 Oak Ave|Hull|True" }, Rows(host, Contact(host, 0)));
            Assert.Equal(string.Join(Environment.NewLine, "Alexpf(2956)Patpf(2930)Admin", "5 Oak Ave", "Hullpf(2930)"), Field(host, "Label").GetValue(Contact(host, 0)));
            // The bar ends at 3, one step per contact in the list, and the label shows the last
            // contact processed.
            Assert.Equal(3, progress.progressBar1.Value);
            Assert.Equal("Carl Clark", progress.lblContact.Text);
        }

        [Fact]
        public void BothUpdatesOnAnEmptyListShowTheFailureMessage()
        {
            using var host = new TestHost();
            AddressTable plugin = LogOn(host);
            // A look-up with no criteria becomes the current list; as the test name says, this
            // list is empty.
            host.App.ApplicationState.CurrentContactList = host.Framework.Lookups.LookupContactsReplace(new Criteria[0], false, false).GetContacts(null);

            // Both commands run inside one Answer call, and each shows its own error message with
            // a different title, so two OK answers are needed.
            List<string> answered = Dialogs.Answer(() =>
            {
                Private.Call(plugin, "ManualUpdate", "");
                Private.Call(plugin, "SelectiveUpdate", "");
            }, "OK", "OK");

            Assert.Equal(new[] { "Global Address Update Error: Manual Update Function Failed", "Plugin Error: Manual Update Function Failed" }, answered);
        }

        [Fact]
        public void SelectiveUpdateMakesBothRowsPrefersTheChosenTypeAndWritesTheLabel()
        {
            using var host = new TestHost();
            AddressTable plugin = LogOn(host);
            Contact alex = Alex(host);

            // The first Yes answers the address-type dialog, the second the confirmation and OK
            // the closing message; with these answers the Company row becomes the preferred one
            // and Type is set to Company.
            List<string> answered = Selective(plugin, "Yes", "Yes", "OK");

            Assert.Equal(3, answered.Count);
            Assert.Equal(new[] { "Company|1 Main St|Ottawa|True", "Home|5 Oak Ave|Hull|False" }, Rows(host, alex));
            Assert.Equal("Alex", Field(host, "pf(1302)").GetValue(alex));
            Assert.Equal(string.Join(Environment.NewLine, "Acme", "pf(2966)Alex Admin", "1 Main St", "Ottawapf(2930)ONpf(2930)K1P", "Canada"),
                Field(host, "Label").GetValue(alex));
            Assert.Equal("Company", Field(host, "Type").GetValue(alex));
        }

        [Fact]
        public void SelectiveUpdateRefreshesTheRowsButKeepsAnOverriddenLabel()
        {
            using var host = new TestHost();
            AddressTable plugin = LogOn(host);
            Contact alex = Alex(host);
            Selective(plugin, "Yes", "Yes", "OK");
            object label = Field(host, "Label").GetValue(alex);
            // Turning the label override on and changing the business street sets up the check
            // that follows: the second run rebuilds the rows with the new street but leaves the
            // saved label as it was.
            Set(host, alex, "pf(1102)", true, "pf(284)", "9 New Rd");

            Selective(plugin, "Yes", "Yes", "OK");

            Assert.Equal(new[] { "Company|9 New Rd|Ottawa|True", "Home|5 Oak Ave|Hull|False" }, Rows(host, alex));
            Assert.Equal(label, Field(host, "Label").GetValue(alex));
        }

        [Fact]
        public void SelectiveUpdateThatFailsOnAContactReportsItClosesTheProgressAndEndsTheUpdate()
        {
            using var host = new TestHost();
            // Without field 1102 the update fails on a contact; the test expects the
            // null-reference message last, no ProgressWindow still open, and m_bUpdating back at
            // false.
            AddressTable plugin = LogOn(host, missingField: 1102);
            Alex(host);

            List<string> answered = Selective(plugin, "Yes", "Yes", "OK");

            Assert.Equal("Plugin Error: Object reference not set to an instance of an object", answered.Last());
            Assert.Empty(Application.OpenForms.OfType<ProgressWindow>());
            Assert.False(Private.Get<bool>(plugin, "m_bUpdating"));
        }

        [Fact]
        public void SelectiveUpdateCancelledInTheTypeDialogChangesNothing()
        {
            using var host = new TestHost();
            AddressTable plugin = LogOn(host);
            Contact alex = Alex(host);

            // Were it to go on, the confirmation would be answered Yes and the rows made.
            List<string> answered = Selective(plugin, "No", "Yes", "OK");

            // Only the type dialog appears, and no rows or label are written.
            Assert.Equal(new[] { "Address Type: " }, answered);
            Assert.Empty(Rows(host, alex));
            Assert.Null(Field(host, "Label").GetValue(alex));
        }
    }
}
