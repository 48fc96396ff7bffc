/*
 * Runs ExcelImportForm over a sheet into a custom sub-entity table named Policies, covering typed
 * writes, duplicate handling by match fields, stopping before writing, linking found contacts and
 * loading a saved map. Open logs on, sets the form's framework, table and sheet fields, shows the
 * form so that Load reads the header row, then writes target field names into column 1 of the
 * mapping grid. Run calls btnRun_Click by reflection and returns the messages answered with OK,
 * and Records reads the table back for the asserts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using MideTro.Insurance;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace MideTro.Tests
{
    public class InsuranceImportTests
    {
        // The texts the form's choices carry: "not imported", the two duplicate modes, and the
        // one yes text compared as is.
        private const string NotImported = "adf(172)", Fill = "adf(594)", Overwrite = "adf(634)", Yes = "adf(820)";
        /// <summary>
        /// The message a finished run shows; each successful run asserts it is the only one.
        /// </summary>
        private const string Done = "adf(552): adf(488)";

        /// <summary>
        /// Defines the Policies entity with one field of each kind the import converts to, plus
        /// Holder as text, and returns its sub-entity manager.
        /// </summary>
        private static CustomSubEntityManager<CustomSubEntity> Policies(TestHost host) =>
            host.Framework.CustomEntities.GetSubEntityManager<CustomSubEntity>(host.Framework.CustomEntities.AddEntity("Policies",
                ("Policy No", FieldDataType.Character), ("Start", FieldDataType.Date), ("Premium", FieldDataType.Decimal),
                ("Term", FieldDataType.Number), ("Active", FieldDataType.YesNo), ("Holder", FieldDataType.Character)));

        /// <summary>The form over the sheet, opened as its caller does (Load reads the headers), with grid row i mapped to fields[i].</summary>
        private static ExcelImportForm Open(TestHost host, CustomSubEntityManager<CustomSubEntity> table, object[,] cells, params string[] fields)
        {
            host.LogOn();
            // The constructor makes its map folder under ApplicationData: keep it in the host's folder.
            string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(host.Folder, "config"));
            var form = new ExcelImportForm { _actFwk = host.Framework, _customTable = table, sheet = new Excel.Worksheet(cells) };
            // Restoring the variable right after construction keeps the changed config folder from
            // reaching later code; a null earlier value removes the variable again.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            form.Show(host.App);

            DataGridView grid = Private.Get<DataGridView>(form, "dgFieldMapping");
            for (int i = 0; i < fields.Length; i++)
            {
                // Grid row i stands for sheet column i, and its cell 1 holds the table field that
                // column is written to.
                grid.Rows[i].Cells[1].Value = fields[i];
            }
            return form;
        }

        /// <summary>
        /// The click handler runs with a null sender and empty arguments, and every message box it
        /// opens is answered with OK.
        /// </summary>
        private static List<string> Run(ExcelImportForm form) =>
            Dialogs.Answer(() => Private.Call(form, "btnRun_Click", null, EventArgs.Empty), "OK");

        private static void DedupeOn(ExcelImportForm form, string first, string second, string mode)
        {
            Private.Get<CheckBox>(form, "cbHandleDuplicate").Checked = true;
            Private.Get<ComboBox>(form, "cmbFirtMatch").Text = first;
            Private.Get<ComboBox>(form, "cmbSecondMatch").Text = second;
            Private.Get<ComboBox>(form, "cmbHandleAct").Text = mode;
        }

        private static object Value(CustomSubEntity record, string field) => record.CustomEntityFields[field, FieldNameType.Display];

        private static CustomSubEntity Add(TestHost host, CustomSubEntityManager<CustomSubEntity> table, params (string Field, object Value)[] values)
        {
            CustomSubEntity record = table.CreateCustomEntity();
            // Links the record to the administrator's contact before saving, the same link the
            // imported records are checked for.
            record.SetContacts(host.Framework.Contacts.GetContactAsContactList(host.Demo.Administrator.Contact));
            foreach (var value in values)
            {
                record.CustomEntityFields[value.Field, FieldNameType.Display] = value.Value;
            }
            record.Update();
            return record;
        }

        private static List<CustomSubEntity> Records(CustomSubEntityManager<CustomSubEntity> table) =>
            table.GetCustomEntities(null, null).ToList();

        [Fact]
        public void WithoutDuplicateCheckingEveryRowMakesARecordWrittenByFieldType()
        {
            using var host = new TestHost();
            var table = Policies(host);
            // This existing P-1 comes first in Records, so the two rows' records sit at indexes 1
            // and 2, and P-1 is made again because duplicates are not checked.
            Add(host, table, ("Policy No", "P-1"));
            var form = Open(host, table, new object[,]
            {
                { "Policy No", "Start", "Premium", "Term", "Active", "Notes" },
                { "P-1", "2024-03-01", "12.5", "10", Yes, "ignored" },
                { "P-2", "", "x", "", "no", "ignored" },
            }, "Policy No", "Start", "Premium", "Term", "Active", NotImported);

            Assert.Equal(new[] { Done }, Run(form));

            var records = Records(table);
            Assert.Equal(new object[] { "P-1", "P-1", "P-2" }, records.Select(r => Value(r, "Policy No")));
            // Row one converts by field type: 2024-03-01 becomes a date, 12.5 a decimal, 10 an
            // integer and the yes text true, while the Notes column is not imported.
            Assert.Equal(new object[] { new DateTime(2024, 3, 1), 12.5m, 10, true }, new[] { "Start", "Premium", "Term", "Active" }.Select(f => Value(records[1], f)));
            // Blank or unreadable cells leave date and number fields unset; any other yes/no text is false.
            Assert.Equal(new object[] { null, null, null, false }, new[] { "Start", "Premium", "Term", "Active" }.Select(f => Value(records[2], f)));
            // Every imported record is linked to the logged-on administrator's contact.
            Assert.All(records.Skip(1), r => Assert.Equal("Alex Admin", r.GetContacts(null).Single().ToString()));
        }

        [Theory]
        [InlineData(Fill, "Old")]
        [InlineData(Overwrite, "New")]
        public void WithDuplicateCheckingAMatchIsFilledOrOverwrittenAndARowWithoutOneMakesARecord(string mode, string holder)
        {
            using var host = new TestHost();
            var table = Policies(host);
            // Holder starts as Old and Premium starts empty, so Fill sets Premium while keeping
            // Old, and Overwrite replaces Old with New.
            CustomSubEntity existing = Add(host, table, ("Policy No", "P-1"), ("Term", 10), ("Holder", "Old"));
            var form = Open(host, table, new object[,]
            {
                { "Policy No", "Term", "Premium", "Holder" },
                { "P-1", "10", "20.5", "New" },
                { "P-1", "11", "30", "Other" },
            }, "Policy No", "Term", "Premium", "Holder");
            // With Policy No and Term as match fields, row one (P-1, 10) matches the existing
            // record, while row two (P-1, 11) matches none and becomes the second record.
            DedupeOn(form, "Policy No", "Term", mode);

            Assert.Equal(new[] { Done }, Run(form));

            var records = Records(table);
            Assert.Equal(2, records.Count);
            Assert.Equal(new object[] { 20.5m, holder }, new[] { "Premium", "Holder" }.Select(f => Value(records[0], f)));
            // The match updates the same record rather than making a new one.
            Assert.Equal(existing.ID, records[0].ID);
            Assert.Equal(new object[] { "P-1", 11, 30m, "Other" }, new[] { "Policy No", "Term", "Premium", "Holder" }.Select(f => Value(records[1], f)));
        }

        [Fact]
        public void TheRunStopsBeforeWritingWithoutAUsableMatchFieldOrOnAnUnknownFieldName()
        {
            using var host = new TestHost();
            var table = Policies(host);
            object[,] cells = { { "Policy No", "Holder" }, { "P-1", "Ann" } };

            // The match field is offered but no column is mapped to it.
            var form = Open(host, table, cells, "Policy No", NotImported);
            // Holder is chosen as the match field but its column is not imported, so the run stops
            // with only the adf(302) message.
            DedupeOn(form, "Holder", NotImported, Fill);
            Assert.Equal(new[] { "adf(464): adf(302)" }, Run(form));

            // Holders, a grid value naming no table field, ends the run with an exception message
            // that quotes the name.
            form = Open(host, table, cells, "Policy No", "Holders");
            string message = Assert.Single(Run(form));
            Assert.StartsWith("adf(552): System.Exception: adf(244)Holdersadf(268)", message);

            // Neither run wrote a record.
            Assert.Empty(Records(table));
        }

        [Fact]
        public void ColumnsMappedToContactFieldsInTheDialogLinkTheFoundContact()
        {
            using var host = new TestHost();
            var table = Policies(host);
            ContactFieldDescriptor member = host.Framework.Contacts.AddField("adf(226)", "MEMBER_NO", FieldDataType.Character);
            Contact bea = host.Framework.Contacts.GetContacts().First(c => c.ToString() == "Bea Baker");
            // The value is stored as M-7 while the sheet holds m-7, so the lookup that links this
            // contact must not depend on case.
            member.SetValue(bea, "M-7");
            bea.Update();
            // The header equal to adf(208) comes mapped to contact field adf(226); the dialog keeps it.
            var form = Open(host, table, new object[,]
            {
                { "Policy No", "ADF(208)" },
                { "P-1", "m-7" },
                { "P-2", "M-404" },
            }, "Policy No", NotImported);

            // After the contact-mapping click, only the second column keeps a contact field,
            // adf(226).
            Assert.Equal(new[] { "Map contact fields: " }, Dialogs.Answer(() => Private.Call(form, "btnMapContactFields_Click", null, EventArgs.Empty), "OK"));
            Assert.Equal(new[] { null, "adf(226)" }, Private.Get<List<FieldMap>>(form, "ContactFieldMapSet").Select(m => m.ActField));
            Assert.Equal(new[] { Done }, Run(form));

            var records = Records(table);
            Assert.Equal("Bea Baker", records[0].GetContacts(null).Single().ToString());
            // No contact found: the record keeps its link to the user's contact.
            Assert.Equal("Alex Admin", records[1].GetContacts(null).Single().ToString());
        }

        [Fact]
        public void ASavedMapLoadsOntoColumnsWhateverTheirCase()
        {
            using var host = new TestHost();
            var table = Policies(host);
            string path = Path.Combine(host.Folder, "map.json");
            // The saved map has Policy No and Start mapped and Holder not imported, with duplicate
            // handling set to Overwrite on Policy No alone.
            var form = Open(host, table, new object[,] { { "Policy No", "Start", "Holder" } }, "Policy No", "Start", NotImported);
            DedupeOn(form, "Policy No", NotImported, Overwrite);
            Private.Call(form, "SaveConfig", path);

            // The second sheet has the same headers in another case and order, plus one header the
            // map lacks.
            var loaded = Open(host, table, new object[,] { { "START", "policy no", "Extra" } });
            Private.Call(loaded, "LoadConfig", path);

            // START gets Start and policy no gets Policy No by header rather than by position,
            // while Extra is left empty instead of not imported.
            Assert.Equal(new object[] { "Start", "Policy No", "" }, Private.Get<DataGridView>(loaded, "dgFieldMapping").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));
            // The unused third match box loads empty, while the second keeps the not-imported
            // text.
            Assert.Equal(new[] { "Policy No", NotImported, "", Overwrite },
                new[] { "cmbFirtMatch", "cmbSecondMatch", "cmbThirdMatch", "cmbHandleAct" }.Select(c => Private.Get<ComboBox>(loaded, c).Text));
            Assert.True(Private.Get<CheckBox>(loaded, "cbHandleDuplicate").Checked);
        }
    }
}
