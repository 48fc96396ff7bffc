using System.IO;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Users;

namespace MideTro.Example
{
    /// <summary>
    /// A small demo database for the stand-in Act!: an administrator whose contact has two
    /// addresses, a few other contacts, and what the address label dropdown reads. The names in
    /// k.nt(...) form are the texts that the dropdown's code uses.
    /// </summary>
    public class DemoDatabase
    {
        public DemoDatabase(string workgroupFolder)
        {
            Directory.CreateDirectory(workgroupFolder);
            Framework = new ActFramework(workgroupFolder);
            ContactManager contacts = Framework.Contacts;
            contacts.AddField("k.nt(790)", "FORWHOM", FieldDataType.YesNo);
            contacts.AddField("k.nt(814)", "ATTENTION", FieldDataType.Character);
            contacts.AddField("k.nt(858)", "ADDRESSLABEL", FieldDataType.Memo);
            Framework.PickLists.AddPickList("k.nt(1030)", "Home", "Office", "Cottage");
            Addresses = Framework.CustomEntities.GetSubEntityManager<CustomSubEntity>(Framework.CustomEntities.AddEntity("k.nt(0)",
                ("k.nt(888)", FieldDataType.Character), ("k.nt(910)", FieldDataType.Character), ("k.nt(932)", FieldDataType.Character),
                ("k.nt(954)", FieldDataType.Character), ("k.nt(966)", FieldDataType.Character), ("k.nt(984)", FieldDataType.Character),
                ("k.nt(1004)", FieldDataType.Character), ("k.nt(1030)", FieldDataType.Character), ("k.nt(1058)", FieldDataType.Character),
                ("k.nt(1080)", FieldDataType.Memo), ("k.nt(858)", FieldDataType.Character)));

            Contact alex = contacts.CreateContact("Alex", "Admin");
            contacts.CreateContact("Bea", "Baker");
            contacts.CreateContact("Carl", "Clark");
            Administrator = Framework.Users.AddUser("alex", Framework.Roles.Role_Administrator, alex);
            AddAddress(alex, "Home", "12", "Elm Street", "Springfield", "Ontario", "K1A 0B1", "Canada", true);
            AddAddress(alex, "Office", "400", "King Street", "Toronto", "Ontario", "M5H 1A1", "Canada", false);
        }

        public ActFramework Framework { get; }

        public User Administrator { get; }

        /// <summary>The contacts' address rows, which the dropdown reads.</summary>
        public CustomSubEntityManager<CustomSubEntity> Addresses { get; }

        /// <summary>Adds a saved address row linked to the contact; the primary one is flagged k.nt(1112).</summary>
        public CustomSubEntity AddAddress(Contact contact, string label, string number, string street, string city, string province, string postalCode, string country, bool primary)
        {
            CustomSubEntity address = Addresses.CreateCustomEntity();
            address.SetContacts(Framework.Contacts.GetContactAsContactList(contact));
            string[] names = { "k.nt(1030)", "k.nt(910)", "k.nt(932)", "k.nt(954)", "k.nt(984)", "k.nt(1004)", "k.nt(966)", "k.nt(858)" };
            string[] values = { label, number, street, city, province, postalCode, country, primary ? "k.nt(1112)" : "" };
            for (int i = 0; i < names.Length; i++)
            {
                address.CustomEntityFields[names[i], FieldNameType.Display] = values[i];
            }
            address.Update();
            return address;
        }
    }
}
