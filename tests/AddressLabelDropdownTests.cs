/*
 * Checks MideTroAddressLabelDropdown inside a TestHost. Its items come from a pick list, its text
 * follows the current contact, and a pick writes an address block into the contact's k.nt(858)
 * field and saves it. Each test builds its own host and places the dropdown through Place, then
 * logs on or sets the current user; the order of these calls differs per test and is kept as
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Lookups;
using MideTro.Controls;
using Xunit;

namespace MideTro.Tests
{
    public class AddressLabelDropdownTests
    {
        /// <summary>Places the dropdown on the shown Act! window's layout, so that it is created.</summary>
        private static MideTroAddressLabelDropdown Place(TestHost host)
        {
            var dropdown = new MideTroAddressLabelDropdown();
            host.App.LayoutPanel.Controls.Add(dropdown);
            host.App.Show();
            return dropdown;
        }

        /// <summary>
        /// Looks a contact field up by its display name, which is the form the asserts use to read
        /// values back.
        /// </summary>
        private static ContactFieldDescriptor Field(TestHost host, string name) => host.Framework.Contacts.GetContactFieldDescriptor(name, FieldNameType.Display);

        /// <summary>
        /// Picks a contact by its position in GetContacts; index 1 is the contact held below as
        /// bea.
        /// </summary>
        private static Contact Contact(TestHost host, int index) => host.Framework.Contacts.GetContacts()[index];

        [Fact]
        public void FillsItsItemsFromThePickList()
        {
            using var host = new TestHost();
            MideTroAddressLabelDropdown dropdown = Place(host);

            Assert.Equal(new[] { "Home", "Office", "Cottage" }, dropdown.Items.Cast<string>());
        }

        [Fact]
        public void ShowsTheUsersOwnPrimaryLabelFirstThenTheCurrentContacts()
        {
            using var host = new TestHost();
            Contact bea = Contact(host, 1);
            host.Demo.AddAddress(bea, "Cottage", "3", "Lake Road", "Muskoka", "Ontario", "P1H 1A1", "Canada", true);
            MideTroAddressLabelDropdown dropdown = Place(host);
            host.Framework.CurrentUser = host.Demo.Administrator;

            // The first contact change after placement is expected to show Home, and the second
            // change, to the same contact, her own primary row's Cottage.
            host.App.SetCurrentContact(bea);
            Assert.Equal("Home", dropdown.Text);

            host.App.SetCurrentContact(bea);
            Assert.Equal("Cottage", dropdown.Text);
        }

        [Fact]
        public void APickWritesTheChosenRowsBlockToTheContactAndSavesItAlsoWithoutAPrimaryRow()
        {
            using var host = new TestHost();
            MideTroAddressLabelDropdown dropdown = Place(host);
            host.LogOn();

            // No contact has been made current, so the asserts read the block back from the
            // administrator's own contact.
            dropdown.SelectedItem = "Office";

            // The block lists the name, street number and street, then city, province and postal
            // code joined by k.nt(1106), then the country, one per line.
            string block = string.Join(Environment.NewLine, "Alex Admin", "400", "King Street", "Torontok.nt(1106)Ontariok.nt(1106)M5H 1A1", "Canada");
            Contact alex = host.Demo.Administrator.Contact;
            Assert.Equal(block, Field(host, "k.nt(858)").GetValue(alex));
            Assert.Equal(true, Field(host, "k.nt(790)").GetValue(alex));
            // An equal-to lookup on the written block finds exactly one contact, which shows the
            // value was saved and not only set in memory.
            var saved = new Criteria(LogicalOperator.None, 0, 0, host.Framework.Lookups.GetCriteriaColumn(Field(host, "k.nt(858)")), OperatorEnum.EqualTo, block);
            Assert.Equal("Alex Admin", Assert.Single(host.Framework.Lookups.LookupContactsReplace(new[] { saved }, false, false).GetContacts(null)).ToString());

            Contact bea = Contact(host, 1);
            // The last argument is false here, so the Cottage row is not primary, yet the pick
            // still writes its block.
            host.Demo.AddAddress(bea, "Cottage", "3", "Lake Road", "Muskoka", "Ontario", "P1H 1A1", "Canada", false);
            host.App.SetCurrentContact(bea);
            dropdown.SelectedItem = "Cottage";
            Assert.Equal(string.Join(Environment.NewLine, "Bea Baker", "3", "Lake Road", "Muskokak.nt(1106)Ontariok.nt(1106)P1H 1A1", "Canada"), Field(host, "k.nt(858)").GetValue(bea));

            host.App.SetCurrentContact(Contact(host, 2));
            // With the contact at index 2 current, picking Home ends in a single message that
            // starts with the exception's name, answered with OK.
            Assert.StartsWith(": System.NullReferenceException", Assert.Single(Dialogs.Answer(() => dropdown.SelectedItem = "Home", "OK")));
        }

        [Fact]
        public void ShowingAContactsLabelWritesNothingBack()
        {
            using var host = new TestHost();
            Contact bea = Contact(host, 1);
            // The row's label differs in case from the pick list's item that the dropdown shows.
            host.Demo.AddAddress(bea, "office", "3", "Bay Street", "Toronto", "Ontario", "M5J 2N8", "Canada", true);
            // Every field change on bea is recorded, so an empty list shows that displaying her
            // label wrote nothing.
            var changes = new List<string>();
            bea.Fields.FieldChanged += changes.Add;
            MideTroAddressLabelDropdown dropdown = Place(host);
            host.LogOn();

            host.App.SetCurrentContact(bea);

            Assert.Equal("Office", dropdown.Text);
            Assert.Empty(changes);
        }
    }
}
