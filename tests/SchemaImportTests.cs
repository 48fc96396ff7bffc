/*
 * Drives the Schema Import wizard through the SetupForm that hosts plug-in pages. Open registers a
 * single SchemaImporter, shows the form, selects the plug-in and takes the page out of the form's
 * panel. Tests press the page's private buttons by name and read its labels, picture boxes and
 * log; Next presses btnNext a given number of times, so a count reaches a page by position. Every
 * test makes and disposes its own TestHost and form, and the import test checks the fields, temp
 * file, templates and records a run creates, and that a second run adds no records.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.UI;
using MideTro.Host;
using MideTro.Host.Structures;
using MideTro.SchemaImport;
using Xunit;

namespace MideTro.Tests
{
    public class SchemaImportTests
    {
        /// <summary>Shows SetupForm with the Schema Import plug-in selected; the page sits in its panel.</summary>
        private static (SetupForm Form, ucSchemaImport Page) Open(TestHost host)
        {
            // Only one plug-in is registered, so list index 0 is the importer.
            var services = new PluginServices(host.App);
            services.AvailablePlugins.Add(new AvailablePlugin { Instance = new SchemaImporter { ActApp = host.App } });
            var form = new SetupForm { Services = services };
            form.Show();
            // Selecting the entry puts its page into pnlPage, which the next line reads as the
            // panel's first control.
            Private.Get<ListBox>(form, "lstPlugins").SelectedIndex = 0;
            return (form, (ucSchemaImport)Private.Get<Panel>(form, "pnlPage").Controls[0]);
        }

        private static T Get<T>(ucSchemaImport page, string name) => Private.Get<T>(page, name);

        /// <summary>
        /// A count of zero presses nothing; the test counts are 1, 2, 4 and 5.
        /// </summary>
        private static void Next(ucSchemaImport page, int times)
        {
            for (int i = 0; i < times; i++)
            {
                Get<Button>(page, "btnNext").PerformClick();
            }
        }

        private static string Title(ucSchemaImport page) => Get<Label>(page, "lblImportSchema").Text;

        [Fact]
        public void NextAndPreviousMoveThroughThePagesAndAStepRunsOnce()
        {
            using var host = new TestHost();
            host.LogOn();
            var (form, page) = Open(host);
            using (form)
            {
                Next(page, 1);
                // One Next from the first page, with an administrator and a non-subscriber
                // database, reaches the second page with Previous enabled; title, Previous state
                // and status are compared as one tuple.
                Assert.Equal(("Final Report", true, "GetString(1224)"), (Title(page), Get<Button>(page, "btnPrevious").Enabled, Get<Label>(page, "lblStatus").Text));

                Get<Button>(page, "btnPrevious").PerformClick();
                // Previous returns to the first page, where Previous is disabled.
                Assert.Equal(("GetString(5276)", false), (Title(page), Get<Button>(page, "btnPrevious").Enabled));

                // The subscriber flag is set after the check has already run once.
                host.Framework.SynchronizationManager.IsSubscriberDB = true;
                Next(page, 1);
                // The status keeps the earlier text, so revisiting the page does not run the check
                // again.
                Assert.Equal("GetString(1224)", Get<Label>(page, "lblStatus").Text);
                Next(page, 2);
                // Two more presses reach the importing page, where Finish is still disabled.
                Assert.Equal(("Importing", false), (Title(page), Get<Button>(page, "btnFinish").Enabled));
            }
        }

        [Fact]
        public void PrerequisitesFailForAStandardUserBeforeTheSubscriberCheckAndForASubscriberDatabase()
        {
            using var host = new TestHost();
            host.LogOnStandardUser();
            var (form, page) = Open(host);
            using (form)
            {
                Next(page, 1);
                // For a standard user the status stays empty, the second picture box gets an image
                // and the third gets none, so the check stops before it reaches the subscriber
                // test.
                Assert.Equal("", Get<Label>(page, "lblStatus").Text);
                Assert.NotNull(Get<PictureBox>(page, "pictureBox2").Image);
                Assert.Null(Get<PictureBox>(page, "pictureBox3").Image);
            }

            host.LogOn();
            host.Framework.SynchronizationManager.IsSubscriberDB = true;
            (form, page) = Open(host);
            using (form)
            {
                // With an administrator on a subscriber database, the third picture box gets an
                // image instead.
                Next(page, 1);
                Assert.Equal("", Get<Label>(page, "lblStatus").Text);
                Assert.NotNull(Get<PictureBox>(page, "pictureBox3").Image);
            }
        }

        [Fact]
        public void TheImportMakesTheFieldsFileAndTemplatesAndARerunAddsNoRecords()
        {
            using var host = new TestHost();
            host.LogOn();
            // The "N" format gives 32 hex digits with no hyphens, and the temp file named from the
            // database therefore differs on every run.
            host.Framework.CurrentDatabase = "SchemaImport" + Guid.NewGuid().ToString("N");
            // The field is saved while the database is locked for a schema change, and the import
            // must leave the database unlocked (checked below).
            host.Framework.Database.LockDatabase(DatabaseLockReason.SchemaChange);
            host.Framework.Fields.Save(new FieldDescriptor("PAD4WIZ_Report_Content", RecordType.Contact, FieldDataType.Memo));
            host.Framework.Database.UnlockDatabase();
            // A custom entity with four fields, one of them currency, receives the records the
            // import creates.
            var records = host.Framework.CustomEntities.GetSubEntityManager<CustomSubEntity>(host.Framework.CustomEntities.AddEntity("GetString(2358)",
                ("GetString(3004)", FieldDataType.Character), ("GetString(3032)", FieldDataType.Currency), ("GetString(3062)", FieldDataType.Character), ("GetString(3104)", FieldDataType.Character)));
            int commands = 0;
            // Counts executions of this command; the import runs it exactly once.
            host.App.RegisterCommand("GetString(1502)", command => commands++, RegisterType.Normal);
            var (form, page) = Open(host);
            using (form)
            {
                // Four presses run the import, which shows a single dialog, answered OK.
                Assert.Equal(new[] { ": GetString(1626)" }, Dialogs.Answer(() => Next(page, 4), "OK"));

                var fields = host.Framework.Fields.GetFields(RecordType.Contact).ToDictionary(f => f.Name);
                Assert.True(fields["GetString(3452)"].IsCalculated);
                Assert.Equal(FieldDataType.Date, fields["GetString(3992)"].Type);
                Assert.Equal("GetString(4118)GETSTRING(3992)GetString(4162)", fields["GetString(4078)"].ColumnCalDefinition);
                Assert.Equal("Underrenning", ((MaskAttribute)fields["PAD4WIZ_Report_Content"].Attributes[FieldProperty.Mask]).Mask);
                Assert.NotNull(host.Framework.Contacts.GetContactFieldDescriptor("GetString(4078)", FieldNameType.Display));
                Assert.False(host.Framework.Database.IsLocked);
                // The temp file sits in the system temp folder, named from the database plus a
                // fixed suffix, and it is deleted at the end of the test.
                string temp = Path.Combine(Path.GetTempPath(), host.Framework.CurrentDatabase + "GetString(1460)");
                Assert.Equal("oq(0)", File.ReadAllText(temp));
                Assert.Equal(1, commands);
                Assert.Equal("oq(502)", File.ReadAllText(Path.Combine(host.Folder, "Templates", "GetString(2256)")));
                // The import leaves exactly ten files in the Templates folder.
                Assert.Equal(10, Directory.GetFiles(Path.Combine(host.Folder, "Templates")).Length);
                // The import adds twelve records to the custom entity.
                Assert.Equal(12, records.GetCustomEntities(null, null).Count);
                CustomSubEntity first = records.GetCustomEntities(null, null)[0];
                Assert.Equal(("GetString(2394)", 200.0m, "GetString(3130)"), (first.CustomEntityFields["GetString(3062)", FieldNameType.Display], first.CustomEntityFields["GetString(3032)", FieldNameType.Display], first.CustomEntityFields["GetString(3104)", FieldNameType.Display]));
                Assert.Equal("Alex Admin", first.GetContacts(null).Single().ToString());
                string log = Get<TextBox>(page, "txtLog").Text;
                Assert.Contains("GetString(2394) added as a template.", log);
                Assert.Contains("GetString(1410)", log);
                Assert.Contains("Studio Template code created.", log);
                Assert.Contains("GetString(2960)", log);

                // Clearing and then restoring the selection builds a fresh page, so the wizard
                // starts over and page has to be read from the panel again.
                Private.Get<ListBox>(form, "lstPlugins").SelectedIndex = -1;
                Private.Get<ListBox>(form, "lstPlugins").SelectedIndex = 0;
                page = (ucSchemaImport)Private.Get<Panel>(form, "pnlPage").Controls[0];
                Dialogs.Answer(() => Next(page, 4), "OK");
                // The record count stays at twelve, and the log reports the template as already
                // existing.
                Assert.Equal(12, records.GetCustomEntities(null, null).Count);
                Assert.Contains("GetString(2394) not added, as template already exists.", Get<TextBox>(page, "txtLog").Text);
                File.Delete(temp);
            }
        }

        [Fact]
        public void CancelAsksAndClosesTheHostFormOnlyOnYesAlsoAfterTheImport()
        {
            using var host = new TestHost();
            host.LogOn();
            var (form, page) = Open(host);
            using (form)
            {
                Dialogs.Answer(() => Next(page, 4), "OK");
                // Previous after the import leaves the wizard on an earlier page from which Cancel
                // is tried.
                Get<Button>(page, "btnPrevious").PerformClick();
                // Cancel asks a question; No leaves the host form open.
                Assert.Equal(new[] { ": GetString(6312)" }, Dialogs.Answer(Get<Button>(page, "btnCancel").PerformClick, "No"));
                Assert.False(form.IsDisposed);
                // Yes closes and disposes the host form.
                Dialogs.Answer(Get<Button>(page, "btnCancel").PerformClick, "Yes");
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void FinishOnTheLastPageFailsToStartTheMissingHelperAndLeavesTheApplicationOpen()
        {
            using var host = new TestHost();
            host.LogOn();
            var (form, page) = Open(host);
            using (form)
            {
                // Five presses reach the last page, where only Finish is enabled.
                Dialogs.Answer(() => Next(page, 5), "OK");
                Assert.Equal(("GetString(6278)", true, false, false, false), (Title(page), Get<Button>(page, "btnFinish").Enabled,
                    Get<Button>(page, "btnNext").Enabled, Get<Button>(page, "btnPrevious").Enabled, Get<Button>(page, "btnCancel").Enabled));
                // Finish raises a Win32Exception that comes out of PerformClick, and the
                // application is not disposed.
                Assert.Throws<Win32Exception>(Get<Button>(page, "btnFinish").PerformClick);
                Assert.False(host.App.IsDisposed);
                // Removes the temp file left in the temp folder under the same suffix used in the
                // import test.
                File.Delete(Path.Combine(Path.GetTempPath(), "DemoGetString(1460)"));
            }
        }
    }
}
