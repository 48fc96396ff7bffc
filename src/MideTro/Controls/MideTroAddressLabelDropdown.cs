/*
 * A Windows Forms drop-down that, once its control is created, fills its items from a pick list of
 * address labels and then follows the application's current contact. On each contact change it
 * finds the contact's custom sub-entity row that is marked as primary and shows that row's label.
 * When the user picks a different label, it builds a multi-line address block from the row with
 * that label, writes the block into one contact field, sets a second contact field to true and
 * saves the contact. ColSetup resolves every field descriptor once, and all later handlers share
 * them. The _contactLoaded flag keeps the label that code assigns from being written back as if
 * the user had picked it.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Entities;
using Act.Framework.MutableEntities;
using Act.Framework.PickLists;
using Act.Shared.ComponentModel;
using Act.Shared.Collections;
using Act.UI;

namespace MideTro.Controls
{
    [CustomControl(true)]
    public partial class MideTroAddressLabelDropdown : ComboBox
    {
        /// <summary>
        /// Set in OnCreateControl, and every later lookup goes through it.
        /// </summary>
        private ActApplication _activeProgramApplication;

        private CustomEntityDescriptor _customEntityDescriptor;
        /// <summary>
        /// Resolved from the descriptor above; it stays null when that descriptor is missing, which
        /// also keeps the contact handler from being attached.
        /// </summary>
        private CustomSubEntityManager<CustomSubEntity> _customSubEntityManager;

        /// <summary>
        /// Found by display name through CfDescriptor and set to true whenever a newly picked label
        /// is saved; null when no contact field has that name.
        /// </summary>
        ContactFieldDescriptor _forWhomAdContactFD;

        //custom entity field descriptor
        private MutableEntityFieldDescriptor
            _attention,
            _streetNumber,
            _streetName,
            _city,
            _country,
            _province,
            _postalCode,
            _addressLabel,
            _unitNumber,
            _fullAddress,
            _primaryAddress;

        //contact fld descriptors
        private ContactFieldDescriptor _displayStreetNumberCfd;
        private ContactFieldDescriptor _displayStreetNameCfd;
        private ContactFieldDescriptor _streetNumberCfd;
        private ContactFieldDescriptor _displayProvinceCfd;
        private ContactFieldDescriptor _displayCityCfd;
        private ContactFieldDescriptor _accessInformationCfd;
        private ContactFieldDescriptor _displayPostalCodeCfd;
        private ContactFieldDescriptor _addressLabelCfd;
        private ContactFieldDescriptor _attentionCfd;
        private ContactFieldDescriptor _poBoxCountryCfd;
        private ContactFieldDescriptor _poBoxProvinceCfd;
        private ContactFieldDescriptor _displayAttentionCfd;
        private ContactFieldDescriptor _addressTypeCfd;
        private ContactFieldDescriptor _poBoxNumberCfd;
        private ContactFieldDescriptor _isSeasonalCfd;
        private ContactFieldDescriptor _isVacantCfd;

        /// <summary>
        /// Replaced on every contact change and reused by OnSelectedValueChanged, so any save goes
        /// to the contact whose label was last shown.
        /// </summary>
        private Contact _currentContact;

        /// <summary>
        /// Makes the first contact change load the current user's own contact instead of the
        /// application's current contact; it stays true afterwards.
        /// </summary>
        private bool _userContactLoaded;

        /// <summary>
        /// False while AssignLabelFromAddress sets Text, so OnSelectedValueChanged ignores that
        /// change. It is set back to true even when the assignment fails.
        /// </summary>
        private bool _contactLoaded;

        public MideTroAddressLabelDropdown()
        {
            InitializeDropdown(this);
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization, so no designer-entered
        /// items are stored; the list is filled only at run time from the pick list.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public new ComboBox.ObjectCollection Items
        {
            get
            {
                return base.Items;
            }
        }

        protected override void OnCreateControl()
        {
            _activeProgramApplication = ActApplication.Instance;
            // The user can only choose one of the loaded labels, not type free text.
            DropDownStyle = ComboBoxStyle.DropDownList;

            // Any failure during setup is swallowed, and the dropdown keeps whatever items it had
            // reached.
            try
            {
                Items.Clear();
                ColSetup();
                // The handler is attached only after the descriptors and items are ready, because
                // AssignLabelFromAddress depends on them; without the address table it is not.
                if (_customSubEntityManager != null)
                    ActApplication.Instance.CurrentContactChanged += new System.EventHandler(AssignLabelFromAddress);
            }
            catch { }
        }

        /// <summary>
        /// Only defers to the base class; the work on a selection is done in
        /// OnSelectedValueChanged.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
        
        }

        private void ColSetup()
        {
            _customEntityDescriptor = _activeProgramApplication.ActFramework.CustomEntities.GetEntityDescriptor("k.nt(0)");
            // Without this descriptor, setup stops before any fields are resolved and before the
            // pick list is loaded, so the dropdown stays empty and follows no contact.
            if (_customEntityDescriptor == null)
            {
                return;
            }
            // Must be set before the FieldDescriptor calls below, which read their descriptors
            // from this manager.
            _customSubEntityManager = _activeProgramApplication.ActFramework.CustomEntities.GetSubEntityManager<CustomSubEntity>(_customEntityDescriptor);

            ContactManager contacts = _activeProgramApplication.ActFramework.Contacts;
            _displayStreetNumberCfd = contacts.GetContactFieldDescriptor("k.nt(22)", true);
            _displayStreetNameCfd = contacts.GetContactFieldDescriptor("k.nt(78)", true);
            _streetNumberCfd = contacts.GetContactFieldDescriptor("k.nt(134)", true);
            _displayProvinceCfd = contacts.GetContactFieldDescriptor("k.nt(190)", true);
            _displayCityCfd = contacts.GetContactFieldDescriptor("k.nt(244)", true);
            _accessInformationCfd = contacts.GetContactFieldDescriptor("k.nt(300)", true);
            _displayPostalCodeCfd = contacts.GetContactFieldDescriptor("k.nt(368)", true);
            _poBoxCountryCfd = contacts.GetContactFieldDescriptor("k.nt(434)", true);
            _poBoxProvinceCfd = contacts.GetContactFieldDescriptor("k.nt(482)", true);
            _displayAttentionCfd = contacts.GetContactFieldDescriptor("k.nt(530)", true);
            _addressTypeCfd = contacts.GetContactFieldDescriptor("k.nt(578)", true);
            _poBoxNumberCfd = contacts.GetContactFieldDescriptor("k.nt(624)", true);
            _isSeasonalCfd = contacts.GetContactFieldDescriptor("k.nt(672)", true);
            _isVacantCfd = contacts.GetContactFieldDescriptor("k.nt(732)", true);

            // These three use CfDescriptor, a case-insensitive scan of all contact fields by
            // display name, rather than the direct lookup above.
            _forWhomAdContactFD = CfDescriptor("k.nt(790)");
            _attentionCfd = CfDescriptor("k.nt(814)");
            _addressLabelCfd = CfDescriptor("k.nt(858)");

            // Each is matched against the sub-entity's field display names and is null when no
            // field matches.
            _attention = FieldDescriptor("k.nt(888)");
            _streetNumber = FieldDescriptor("k.nt(910)");
            _streetName = FieldDescriptor("k.nt(932)");
            _city = FieldDescriptor("k.nt(954)");
            _country = FieldDescriptor("k.nt(966)");
            _province = FieldDescriptor("k.nt(984)");
            _postalCode = FieldDescriptor("k.nt(1004)");
            _addressLabel = FieldDescriptor("k.nt(1030)");
            _unitNumber = FieldDescriptor("k.nt(1058)");
            _fullAddress = FieldDescriptor("k.nt(1080)");
            // This is resolved on the sub-entity's fields, separately from the contact field that
            // uses the same name above.
            _primaryAddress = FieldDescriptor("k.nt(858)");

            // The items come from the pick list, not from the contact's rows, so a label can be
            // listed even when the contact has no row with it.
            List<string> customList = AddressLabels();
            Items.AddRange(customList.ToArray());
        }

        /// <summary>
        /// Scans every contact field descriptor and returns the first whose display name equals
        /// colName after both are lowercased. When two fields share a name, the first wins; when
        /// none matches, the result is null.
        /// </summary>
        private ContactFieldDescriptor CfDescriptor(string colName)
        {
            ContactFieldDescriptor[] cfDescArray = null;
            int i = 0;
            ContactFieldDescriptor cfd = null;

            cfDescArray = _activeProgramApplication.ActFramework.Contacts.GetContactFieldDescriptors();
            for (i = 0; i < cfDescArray.Length; i++)
            {
                cfd = cfDescArray[i];
                if (cfd.DisplayName.ToLower().Equals(colName.ToLower()))
                {
                    return cfd;
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as CfDescriptor, but over the sub-entity's field descriptors, so
        /// _customSubEntityManager must already be set.
        /// </summary>
        private MutableEntityFieldDescriptor FieldDescriptor(string colName)
        {
            MutableEntityFieldDescriptor[] meFdArray = null;
            int i = 0;
            MutableEntityFieldDescriptor mefd = null;

            meFdArray = _customSubEntityManager.GetCustomEntityFieldDescriptors();
            for (i = 0; i < meFdArray.Length; i++)
            {
                mefd = meFdArray[i];
                if (mefd.DisplayName.ToLower().Equals(colName.ToLower()))
                {
                    return mefd;
                }
            }
            return null;
        }

        /// <summary>
        /// Handler for CurrentContactChanged. It shows the primary row's label, or an empty string
        /// when no row is marked primary, and shows any exception's full text in a message box.
        /// </summary>
        private void AssignLabelFromAddress(object sender, EventArgs e)
        {
            string lblAssign = null;

            _contactLoaded = false;
            try
            {
                _currentContact = _activeProgramApplication.ApplicationState.CurrentContact;
                if (_userContactLoaded == false)
                {
                    _currentContact = _activeProgramApplication.ActFramework.CurrentUser.Contact;
                    _userContactLoaded = true;
                }
                // The row returned here is not used; only the label is shown.
                CustomSubEntity _currentCs = null;
                lblAssign = AddressLabel(_currentContact, out _currentCs);
                Text = lblAssign;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
            _contactLoaded = true;
        }

        /// <summary>
        /// Runs for both user picks and changes made by code. Example: if the primary row's label
        /// is A and the user picks B, the block is built from the row labelled B and saved. Picking
        /// A again, in any case, writes nothing.
        /// </summary>
        protected override void OnSelectedValueChanged(EventArgs e)
        {
            string lblAssign = null;

            if (_contactLoaded)
            {
                try
                {
                    CustomSubEntity cs = null;
                    string currentLabel = AddressLabel(_currentContact, out cs);
                    if (Text.ToLower() != currentLabel.ToLower())
                    {
                        // The address block is built from the row with the picked label.
                        lblAssign = AssignLabel(Text, _currentContact, cs);
                        // Both values are set before the single Update call on the contact.
                        _addressLabelCfd.SetValue(_currentContact, lblAssign);
                        _forWhomAdContactFD.SetValue(_currentContact, true);
                        _currentContact.Update();
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                }
            }
            // The base call runs whether or not anything was written, so SelectedValueChanged
            // subscribers still get the event.
            base.OnSelectedValueChanged(e);
        }

        /// <summary>
        /// Builds the block from the contact's first row with the label, ignoring case, or from c
        /// when no row has it, in a fixed order: contact name, attention, street number, street
        /// name, then city, province and postal code on one line, then country. Empty parts are
        /// skipped with their separators. For example, with no attention the result has four
        /// lines: name, number, street, and city{sep}province{sep}postal, followed by country.
        /// Country has no line break after it.
        /// </summary>
        private string AssignLabel(string label, Contact _currentContact, CustomSubEntity c)
        {
            string al = "";
            // The first row whose label matches wins. When none matches, c keeps the row passed
            // in, which the caller supplies as the primary row.
            foreach (CustomSubEntity cs in (DataList<CustomSubEntity>)_customSubEntityManager.GetCustomSubEntities(_currentContact, new SortCriteria[0]))
            {
                if (FieldValue(_addressLabel, cs).ToLower() == label.ToLower())
                {
                    // Only the local parameter changes, because c is not passed by ref.
                    c = cs;
                    break;
                }
            }
            string ftAttention = FieldValue(_attention, c);
            string StrNum = FieldValue(_streetNumber, c);
            string StrName = FieldValue(_streetName, c);
            string City = FieldValue(_city, c);
            string Province = FieldValue(_province, c);
            string Country = FieldValue(_country, c);
            string PostalCode = FieldValue(_postalCode, c);

            // The contact's string form supplies the first line.
            if (!string.IsNullOrEmpty(_currentContact.ToString()))
            {
                al += _currentContact.ToString();
                al += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(ftAttention))
            {
                al += ftAttention;
                al += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(StrNum))
            {
                al += StrNum;
                al += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(StrName))
            {
                al += StrName;
                al += Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(City))
            {
                al += City;
                // City, province and postal code share one line, joined by this separator.
                al += "k.nt(1106)";
            }
            if (!string.IsNullOrEmpty(Province))
            {
                al += Province;
                al += "k.nt(1106)";
            }
            // Example: with city C, province P and no postal code, the text so far ends
            // C{sep}P{sep}, the trailing separator is removed and a line break follows. When city,
            // province and postal code are all empty, no break is added and the country follows
            // the street-name line directly.
            if (!string.IsNullOrEmpty(PostalCode))
            {
                al += PostalCode;
                al += Environment.NewLine;
            }
            else if (al.EndsWith("k.nt(1106)"))
            {
                // Without a postal code, the line ends at its last part and breaks all the same.
                al = al.Remove(al.Length - "k.nt(1106)".Length) + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(Country))
            {
                al += Country;
            }
            return al;
        }

        /// <summary>
        /// Returns the label of the first row whose primary-address field, lowercased, equals a
        /// fixed value, and passes that row out. With no rows, a null list or no match, it returns
        /// an empty string and a null row.
        /// </summary>
        private string AddressLabel(Contact _currentContact, out CustomSubEntity _currentCs)
        {
            string al = "";
            CustomEntityList<CustomSubEntity> subEntities = _customSubEntityManager.GetCustomSubEntities(_currentContact, new SortCriteria[0]);
            if (subEntities != null)
            {
                foreach (CustomSubEntity cs in (DataList<CustomSubEntity>)subEntities)
                {
                    string label = FieldValue(_addressLabel, cs);
                    if (FieldValue(_primaryAddress, cs).ToLower() == "k.nt(1112)")
                    {
                        _currentCs = cs;
                        return label;
                    }
                }
            }
            _currentCs = null;
            return al;
        }

        /// <summary>
        /// A null field value becomes an empty string, so callers can use ToLower and IsNullOrEmpty
        /// without null checks.
        /// </summary>
        private string FieldValue(MutableEntityFieldDescriptor fd, Entity entity)
        {
            object value = fd.GetValue(entity);
            if (value != null)
            {
                return value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Looks up the pick list by the same name string used for _addressLabel. A missing list
        /// gives no items, and a null item value becomes an empty entry.
        /// </summary>
        private List<string> AddressLabels()
        {
            List<string> customList = new List<string>();
            PickList pickList = _activeProgramApplication.ActFramework.PickLists.GetPickListByName("k.nt(1030)");
            if (pickList != null)
            {
                foreach (PickListItem item in pickList.Items)
                {
                    customList.Add(item.Value == null ? "" : item.Value.ToString());
                }
            }
            return customList;
        }

    }

}
