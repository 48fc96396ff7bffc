// Stand-in for the Act! framework (Act.Framework.*, Act.Shared.*), which is part of the host
// program and cannot be had here: only the members MideTro calls, over an in-memory database.
// Records live in rows that every wrapper of the record shares; SetValue changes a row at once
// and raises FieldChanged, Update saves it, and look-ups and filters read what was saved.
// A new record has every field blank, and the object that made it still reads them blank after
// saving; read anew, a saved record's yes/no field that was never set holds no.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.Lookups;
using Act.Framework.MutableEntities;
using Act.Framework.PickLists;
using Act.Framework.Roles;
using Act.Framework.SupplementalFiles;
using Act.Framework.Users;
using Act.Framework.Utility;
using Act.Shared.Collections;

namespace Act.Framework
{
    public enum FieldNameType { Column, Real, Display }

    public class ActFramework
    {
        internal readonly Table ContactTable, CompanyTable;

        /// <summary>The workgroup's supplemental folders are made under workgroupFolder.</summary>
        public ActFramework(string workgroupFolder)
        {
            ContactTable = new Table(this, "CONTACT");
            CompanyTable = new Table(this, "COMPANY");
            Contacts = new ContactManager(this);
            Companies = new CompanyManager(this);
            CustomEntities = new CustomEntityManager(this);
            Lookups = new LookupManager(this);
            Fields = new FieldManager(this);
            SupplementalFileManager = new SupplementalFileManager(workgroupFolder);
        }

        public User CurrentUser { get; set; }
        public string CurrentDatabase { get; set; } = "Demo";
        public RoleManager Roles { get; } = new RoleManager();
        public UserManager Users { get; } = new UserManager();
        public ContactManager Contacts { get; }
        public CompanyManager Companies { get; }
        public CustomEntityManager CustomEntities { get; }
        public PickListManager PickLists { get; } = new PickListManager();
        public LookupManager Lookups { get; }
        public FieldManager Fields { get; }
        public DatabaseManager Database { get; } = new DatabaseManager();
        public SynchronizationManager SynchronizationManager { get; } = new SynchronizationManager();
        public SupplementalFileManager SupplementalFileManager { get; }
    }
}

namespace Act.Framework.Utility
{
    public class SynchronizationManager
    {
        public bool IsSubscriberDB { get; set; }
    }
}

namespace Act.Framework.ComponentModel
{
    /// <summary>A custom record's fields by name, as CustomEntity.CustomEntityFields gives them.</summary>
    public class CustomEntityFieldCollection
    {
        private readonly CustomEntity entity;

        internal CustomEntityFieldCollection(CustomEntity entity)
        {
            this.entity = entity;
        }

        public object this[string name, FieldNameType type]
        {
            get => entity.Row.Table.Field(name, type).GetValue(entity);
            set => entity.Row.Table.Field(name, type).SetValue(entity, value);
        }
    }
}

namespace Act.Framework.Entities
{
    public class Entity
    {
        internal Row Row;

        /// <summary>This wrapper made the record; it is not read back after saving, so fields it never set stay blank.</summary>
        internal bool Created;

        public Guid ID => Row.ID;

        internal static T Wrap<T>(Row row) where T : Entity, new() => new T { Row = row, Created = row.IsNew };
    }

    /// <summary>One record: its live values, its saved values and its links.</summary>
    internal sealed class Row
    {
        public readonly Guid ID = Guid.NewGuid();
        public readonly Table Table;
        public bool IsNew = true;
        public Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, object> Saved = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public readonly List<Guid> Contacts = new List<Guid>();
        public readonly List<Guid> Companies = new List<Guid>();
        public readonly MutableEntity.FieldCollection Fields = new MutableEntity.FieldCollection();

        public Row(Table table)
        {
            Table = table;
        }

        public void Save()
        {
            Saved = new Dictionary<string, object>(Values, StringComparer.OrdinalIgnoreCase);
            if (IsNew)
            {
                IsNew = false;
                Table.Rows.Add(this);
            }
        }
    }

    internal sealed class Table
    {
        public readonly ActFramework Framework;
        public readonly string Name;
        public readonly List<Row> Rows = new List<Row>();
        public readonly List<MutableEntityFieldDescriptor> Fields = new List<MutableEntityFieldDescriptor>();

        public Table(ActFramework framework, string name)
        {
            Framework = framework;
            Name = name;
        }

        public Row Find(Guid id) => Rows.FirstOrDefault(r => r.ID == id);

        public IEnumerable<Row> Select(IEnumerable<IFilterCriteria> filters) =>
            Rows.Where(r => (filters ?? new IFilterCriteria[0]).All(f => ((ComparisonFilterCriteria)f).IsMatch(r))).ToList();

        /// <summary>By display name, or by column or TABLE.COLUMN name; any case.</summary>
        public MutableEntityFieldDescriptor Field(string name, FieldNameType type) =>
            Fields.FirstOrDefault(f => type == FieldNameType.Display ? Same(f.DisplayName, name) : Same(f.ColumnName, name) || Same(f.Key, name));

        internal static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}

namespace Act.Framework.MutableEntities
{
    public class MutableEntity : Entity
    {
        public FieldCollection Fields => Row.Fields;

        public bool IsNew => Row.IsNew;

        public void Update() => Row.Save();

        public class FieldCollection
        {
            public delegate void FieldChangedHandler(string fieldName);

            public event FieldChangedHandler FieldChanged;

            internal void Raise(string fieldName) => FieldChanged?.Invoke(fieldName);
        }
    }

    public class MutableEntityFieldDescriptor
    {
        public MutableEntityFieldDescriptor(string displayName, string tableName, string columnName, FieldDataType type, bool isReadOnly = false)
        {
            DisplayName = displayName;
            TableName = tableName;
            ColumnName = columnName;
            ACTFieldType = type;
            IsReadOnly = isReadOnly;
        }

        public string DisplayName { get; }
        public string TableName { get; }
        public string ColumnName { get; }
        public FieldDataType ACTFieldType { get; }
        public bool IsReadOnly { get; }

        /// <summary>TABLE.COLUMN, the name FieldChanged gives.</summary>
        internal string Key => (TableName + "." + ColumnName).ToUpperInvariant();

        public object GetValue(object entity) => Read(((Entity)entity).Row.Values, ((Entity)entity).Created);

        public void SetValue(object entity, object value)
        {
            Row row = ((Entity)entity).Row;
            row.Values[Key] = value;
            row.Fields.Raise(Key);
        }

        internal object SavedValue(Row row) => Read(row.Saved, false);

        private object Read(Dictionary<string, object> values, bool blank) =>
            values.TryGetValue(Key, out object value) ? value : ACTFieldType == FieldDataType.YesNo && !blank ? false : (object)null;

        public override string ToString() => DisplayName;
    }
}

namespace Act.Framework.Contacts
{
    public class ContactFieldDescriptor : MutableEntityFieldDescriptor
    {
        public ContactFieldDescriptor(string displayName, string columnName, FieldDataType type)
            : base(displayName, "CONTACT", columnName, type)
        {
        }
    }

    public class Contact : MutableEntity
    {
        private object Get(string column) => Row.Values.TryGetValue("CONTACT." + column, out object value) ? value : null;

        private void Set(string column, object value) => Row.Values["CONTACT." + column] = value;

        public string FirstName { get => (string)Get("FIRSTNAME"); set => Set("FIRSTNAME", value); }
        public string LastName { get => (string)Get("LASTNAME"); set => Set("LASTNAME", value); }
        public string Company { get => (string)Get("COMPANY"); set => Set("COMPANY", value); }
        public Guid CompanyID { get => (Guid?)Get("COMPANYID") ?? Guid.Empty; set => Set("COMPANYID", value); }

        /// <summary>The contact's full name.</summary>
        public override string ToString() => (FirstName + " " + LastName).Trim();
    }

    public class ContactList : DataList<Contact>
    {
        internal ContactList(IEnumerable<Row> rows) : base(rows.Select(Entity.Wrap<Contact>))
        {
        }
    }

    public class ContactManager
    {
        private readonly ActFramework framework;

        internal ContactManager(ActFramework framework)
        {
            this.framework = framework;
            AddField("First Name", "FIRSTNAME", FieldDataType.Character);
            AddField("Last Name", "LASTNAME", FieldDataType.Character);
            AddField("Company", "COMPANY", FieldDataType.Character);
        }

        private Table Table => framework.ContactTable;

        /// <summary>Adds a contact field to the schema (the stand-in's own setup).</summary>
        public ContactFieldDescriptor AddField(string displayName, string columnName, FieldDataType type)
        {
            var field = new ContactFieldDescriptor(displayName, columnName, type);
            Table.Fields.Add(field);
            return field;
        }

        /// <summary>Makes and saves a contact (the stand-in's own setup).</summary>
        public Contact CreateContact(string firstName, string lastName)
        {
            var contact = Entity.Wrap<Contact>(new Row(Table));
            contact.FirstName = firstName;
            contact.LastName = lastName;
            contact.Update();
            return contact;
        }

        /// <summary>Every saved contact (the stand-in's own setup).</summary>
        public ContactList GetContacts() => new ContactList(Table.Rows);

        /// <summary>By TABLE.COLUMN name, column name or display name.</summary>
        public ContactFieldDescriptor GetContactFieldDescriptor(string name, bool ignoreCase)
        {
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return GetContactFieldDescriptors().FirstOrDefault(f =>
                string.Equals(f.Key, name, comparison) || string.Equals(f.ColumnName, name, comparison) || string.Equals(f.DisplayName, name, comparison));
        }

        public ContactFieldDescriptor GetContactFieldDescriptor(string name, FieldNameType type) => (ContactFieldDescriptor)Table.Field(name, type);

        public ContactFieldDescriptor[] GetContactFieldDescriptors() => Table.Fields.Cast<ContactFieldDescriptor>().ToArray();

        public MutableEntityFieldDescriptor[] GetMutableEntityFieldDescriptors() => Table.Fields.ToArray();

        public ContactList GetContactAsContactList(Contact contact) => new ContactList(new[] { contact.Row });
    }
}

namespace Act.Framework.Companies
{
    public class Company : MutableEntity
    {
        public string Name => (string)Row.Values["COMPANY.NAME"];
    }

    public class CompanyList : DataList<Company>
    {
        internal CompanyList(IEnumerable<Row> rows) : base(rows.Select(Entity.Wrap<Company>))
        {
        }
    }

    public class CompanyManager
    {
        private readonly ActFramework framework;

        internal CompanyManager(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>Makes and saves a company (the stand-in's own setup).</summary>
        public Company CreateCompany(string name)
        {
            var company = Entity.Wrap<Company>(new Row(framework.CompanyTable));
            company.Row.Values["COMPANY.NAME"] = name;
            company.Update();
            return company;
        }

        public CompanyList GetCompaniesByID(SortCriteria[] sort, Guid[] ids) =>
            new CompanyList(framework.CompanyTable.Rows.Where(r => ids.Contains(r.ID)));
    }
}

namespace Act.Framework.CustomEntities
{
    public class CustomEntityDescriptor
    {
        internal readonly Table Table;

        internal CustomEntityDescriptor(Table table)
        {
            Table = table;
        }

        public string Name => Table.Name;
    }

    public class CustomEntityFieldDescriptor : MutableEntityFieldDescriptor
    {
        public CustomEntityFieldDescriptor(string displayName, string tableName, string columnName, FieldDataType type, bool isReadOnly = false)
            : base(displayName, tableName, columnName, type, isReadOnly)
        {
        }
    }

    public class CustomEntity : MutableEntity
    {
        public Act.Framework.ComponentModel.CustomEntityFieldCollection CustomEntityFields => new Act.Framework.ComponentModel.CustomEntityFieldCollection(this);

        /// <summary>Replaces the record's contacts.</summary>
        public void SetContacts(ContactList contacts)
        {
            Row.Contacts.Clear();
            Row.Contacts.AddRange(contacts.Select(c => c.ID));
        }

        public void SetCompanies(CompanyList companies)
        {
            Row.Companies.Clear();
            Row.Companies.AddRange(companies.Select(c => c.ID));
        }

        public ContactList GetContacts(SortCriteria[] sort) =>
            new ContactList(Row.Contacts.Select(Row.Table.Framework.ContactTable.Find).Where(r => r != null));

        /// <summary>The record's companies (the stand-in's own look-up).</summary>
        public CompanyList GetCompanies() =>
            new CompanyList(Row.Companies.Select(Row.Table.Framework.CompanyTable.Find).Where(r => r != null));
    }

    public class CustomSubEntity : CustomEntity
    {
    }

    public class CustomEntityList<T> : DataList<T>
    {
        internal CustomEntityList(IEnumerable<T> items) : base(items)
        {
        }
    }

    public class CustomEntityManager
    {
        private readonly ActFramework framework;
        private readonly Dictionary<string, CustomEntityDescriptor> entities = new Dictionary<string, CustomEntityDescriptor>(StringComparer.OrdinalIgnoreCase);

        internal CustomEntityManager(ActFramework framework)
        {
            this.framework = framework;
        }

        /// <summary>
        /// Defines a custom table linked to contacts (the stand-in's own setup). Each field is given
        /// as its display name and type; its column is the display name in upper case.
        /// </summary>
        public CustomEntityDescriptor AddEntity(string name, params (string DisplayName, FieldDataType Type)[] fields)
        {
            var table = new Table(framework, name);
            foreach (var field in fields)
            {
                table.Fields.Add(new CustomEntityFieldDescriptor(field.DisplayName, name, field.DisplayName.ToUpperInvariant().Replace(' ', '_'), field.Type));
            }
            return entities[name] = new CustomEntityDescriptor(table);
        }

        public CustomEntityDescriptor GetEntityDescriptor(string name) => entities.TryGetValue(name, out var descriptor) ? descriptor : null;

        public CustomSubEntityManager<T> GetSubEntityManager<T>(CustomEntityDescriptor descriptor) where T : CustomSubEntity, new() =>
            new CustomSubEntityManager<T>(descriptor.Table);
    }

    public class CustomSubEntityManager<T> where T : CustomSubEntity, new()
    {
        private readonly Table table;

        internal CustomSubEntityManager(Table table)
        {
            this.table = table;
        }

        private CustomEntityList<T> List(IEnumerable<Row> rows) => new CustomEntityList<T>(rows.Select(Entity.Wrap<T>));

        /// <summary>The saved records linked to the contact that match every filter.</summary>
        public CustomEntityList<T> GetCustomSubEntities(Contact contact, SortCriteria[] sort, IFilterCriteria[] filters = null) =>
            List(table.Select(filters).Where(r => r.Contacts.Contains(contact.ID)));

        public CustomEntityList<T> GetCustomEntities(SortCriteria[] sort, IFilterCriteria[] filters) => List(table.Select(filters));

        public CustomEntityList<T> GetCustomEntitiesByID(SortCriteria[] sort, params Guid[] ids) => List(table.Rows.Where(r => ids.Contains(r.ID)));

        /// <summary>A new record; it is saved, and found, after its first Update.</summary>
        public T CreateCustomEntity() => Entity.Wrap<T>(new Row(table));

        public void DeleteCustomEntity(CustomEntity entity) => table.Rows.Remove(entity.Row);

        public CustomEntityFieldDescriptor[] GetCustomEntityFieldDescriptors() => table.Fields.Cast<CustomEntityFieldDescriptor>().ToArray();

        public CustomEntityFieldDescriptor GetCustomEntityFieldDescriptor(string name, FieldNameType type) => (CustomEntityFieldDescriptor)table.Field(name, type);

        public MutableEntityFieldDescriptor GetMutableEntityFieldDescriptor(string name, FieldNameType type) => table.Field(name, type);

        public MutableEntityFieldDescriptor[] GetMutableEntityFieldDescriptors() => table.Fields.ToArray();
    }
}

namespace Act.Framework.PickLists
{
    public class PickListManager
    {
        private readonly List<PickList> pickLists = new List<PickList>();

        /// <summary>Adds a pick list (the stand-in's own setup).</summary>
        public PickList AddPickList(string name, params string[] values)
        {
            var pickList = new PickList(name);
            foreach (string value in values)
            {
                pickList.Items.Add(new PickListItem(value));
            }
            pickLists.Add(pickList);
            return pickList;
        }

        public PickList GetPickListByName(string name) => pickLists.FirstOrDefault(p => Table.Same(p.Name, name));
    }

    public class PickList
    {
        internal PickList(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public PickListItemCollection Items { get; } = new PickListItemCollection();
    }

    public class PickListItemCollection : CollectionBase
    {
        internal void Add(PickListItem item) => List.Add(item);
    }

    public class PickListItem
    {
        internal PickListItem(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}

namespace Act.Framework.Roles
{
    public class Role
    {
        internal Role(string name)
        {
            Name = name;
        }

        public Guid RoleID { get; } = Guid.NewGuid();
        public string Name { get; }
    }

    public class RoleManager
    {
        public Role Role_Administrator { get; } = new Role("Administrator");
        public Role Role_Standard { get; } = new Role("Standard");

        public Role GetRole(Guid roleId) => new[] { Role_Administrator, Role_Standard }.FirstOrDefault(r => r.RoleID == roleId);
    }
}

namespace Act.Framework.Users
{
    public class User
    {
        internal User(string userLogOn, Role role, Contact contact)
        {
            UserLogOn = userLogOn;
            Role = role;
            Contact = contact;
        }

        public string UserLogOn { get; }
        public Role Role { get; }
        public Contact Contact { get; }
    }

    public class UserManager
    {
        public List<User> Users { get; } = new List<User>();

        /// <summary>Adds a user (the stand-in's own setup).</summary>
        public User AddUser(string userLogOn, Role role, Contact contact)
        {
            var user = new User(userLogOn, role, contact);
            Users.Add(user);
            return user;
        }
    }
}

namespace Act.Framework.SupplementalFiles
{
    public enum SupplementalType { Text, Media, CommonData, Templates, Images, UserApplicationStore }

    public class SupplementalFileManager
    {
        internal SupplementalFileManager(string root)
        {
            Workgroup = new WorkgroupFiles(root);
        }

        public WorkgroupFiles Workgroup { get; }
    }

    public class WorkgroupFiles
    {
        private readonly string root;

        internal WorkgroupFiles(string root)
        {
            this.root = root;
        }

        /// <summary>The type's folder under the workgroup, with a trailing separator; made when asked.</summary>
        public string GetTypePath(SupplementalType type, bool create)
        {
            string path = Path.Combine(root, type.ToString());
            if (create)
            {
                Directory.CreateDirectory(path);
            }
            return path + Path.DirectorySeparatorChar;
        }
    }
}

namespace Act.Framework.Database
{
    public enum FieldDataType
    {
        YesNo, Character, Email, Memo, Phone, Url, InitialCaps, Number, Decimal, Currency,
        Date, DateTime, Time, AnnualEvent, Picture, Guid, Uppercase, Lowercase
    }

    public enum RecordType { Contact, Company, Group, Opportunity }

    public enum FieldProperty { Name, Type, Length, Default, Format, Mask }

    public enum DatabaseLockReason { None, Backup, Restore, Maintenance, SchemaChange }

    public class MaskAttribute
    {
        public MaskAttribute(string mask)
        {
            Mask = mask;
        }

        public string Mask { get; }
    }

    public class FieldDescriptor
    {
        public FieldDescriptor(string name, RecordType recordType, FieldDataType type)
        {
            Name = name;
            RecordType = recordType;
            Type = type;
        }

        public string Name { get; }
        public RecordType RecordType { get; }
        public FieldDataType Type { get; }
        public string ColumnName => Name.ToUpperInvariant().Replace(' ', '_');
        public bool IsCalculated { get; set; }
        public string ColumnCalDefinition { get; set; }
        public string ColumnCalDisplay { get; set; }
        public Dictionary<FieldProperty, object> Attributes { get; } = new Dictionary<FieldProperty, object>();
    }

    public class FieldDescriptorCollection : IEnumerable<FieldDescriptor>
    {
        private readonly List<FieldDescriptor> fields;

        internal FieldDescriptorCollection(IEnumerable<FieldDescriptor> fields)
        {
            this.fields = fields.ToList();
        }

        public IEnumerator<FieldDescriptor> GetEnumerator() => fields.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DatabaseManager
    {
        public bool IsLocked { get; private set; }

        public void LockDatabase(DatabaseLockReason reason) => IsLocked = true;

        public void UnlockDatabase() => IsLocked = false;
    }

    /// <summary>The field schema. Saving needs the database lock; RefreshSchema makes saved contact fields usable.</summary>
    public class FieldManager
    {
        private readonly ActFramework framework;
        private readonly List<FieldDescriptor> schema = new List<FieldDescriptor>();

        internal FieldManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public FieldDescriptorCollection GetFields(RecordType recordType) => new FieldDescriptorCollection(schema.Where(f => f.RecordType == recordType));

        /// <summary>Adds the field, or replaces the one of the same name.</summary>
        public void Save(FieldDescriptor field)
        {
            if (!framework.Database.IsLocked)
            {
                throw new InvalidOperationException("The database must be locked to change its schema.");
            }
            schema.RemoveAll(f => f.RecordType == field.RecordType && Table.Same(f.Name, field.Name));
            schema.Add(field);
        }

        public void RefreshSchema()
        {
            foreach (FieldDescriptor field in schema.Where(f => f.RecordType == RecordType.Contact))
            {
                if (framework.Contacts.GetContactFieldDescriptor(field.Name, FieldNameType.Display) == null)
                {
                    framework.Contacts.AddField(field.Name, field.ColumnName, field.Type);
                }
            }
        }
    }
}

namespace Act.Framework.Lookups
{
    public enum LogicalOperator { None, And, Or }

    public enum OperatorEnum { Contains, StartsWith, EndsWith, EqualTo }

    public class CriteriaColumn
    {
        internal readonly ContactFieldDescriptor Field;

        internal CriteriaColumn(ContactFieldDescriptor field)
        {
            Field = field ?? throw new ArgumentNullException(nameof(field));
        }
    }

    public class Criteria
    {
        private readonly CriteriaColumn column;
        private readonly OperatorEnum op;
        private readonly string value;

        /// <summary>
        /// In this stub the parenthesis counts are ignored and criteria are joined strictly left to
        /// right: A Or B And C is (A || B) &amp;&amp; C. In Act! these counts group criteria.
        /// </summary>
        public Criteria(LogicalOperator logicalOperator, int openParentheses, int closeParentheses, CriteriaColumn column, OperatorEnum op, object value)
        {
            LogicalOperator = logicalOperator;
            this.column = column;
            this.op = op;
            this.value = Convert.ToString(value) ?? "";
        }

        /// <summary>How this criterion joins the next one.</summary>
        public LogicalOperator LogicalOperator { get; set; }

        internal bool IsMatch(Row row)
        {
            string text = Convert.ToString(column.Field.SavedValue(row)) ?? "";
            var comparison = StringComparison.OrdinalIgnoreCase;
            switch (op)
            {
                case OperatorEnum.Contains: return text.IndexOf(value, comparison) >= 0;
                case OperatorEnum.StartsWith: return text.StartsWith(value, comparison);
                case OperatorEnum.EndsWith: return text.EndsWith(value, comparison);
                default: return string.Equals(text, value, comparison);
            }
        }
    }

    public class ContactLookup
    {
        private readonly List<Row> rows;

        internal ContactLookup(List<Row> rows)
        {
            this.rows = rows;
        }

        public ContactList GetContacts(SortCriteria[] sort) => new ContactList(rows);
    }

    public class LookupManager
    {
        private readonly ActFramework framework;

        internal LookupManager(ActFramework framework)
        {
            this.framework = framework;
        }

        public CriteriaColumn GetCriteriaColumn(ContactFieldDescriptor field) => new CriteriaColumn(field);

        /// <summary>The contacts that meet the criteria, joined left to right; no criteria finds none.</summary>
        public ContactLookup LookupContactsReplace(Criteria[] criteria, bool includePrivate, bool includeUsers)
        {
            var found = framework.ContactTable.Rows.Where(row =>
            {
                if (criteria.Length == 0)
                {
                    return false;
                }
                bool match = criteria[0].IsMatch(row);
                for (int i = 1; i < criteria.Length; i++)
                {
                    match = criteria[i - 1].LogicalOperator == LogicalOperator.Or ? match || criteria[i].IsMatch(row) : match && criteria[i].IsMatch(row);
                }
                return match;
            });
            return new ContactLookup(found.ToList());
        }
    }
}

namespace Act.Shared.Collections
{
    public class DataList<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        internal DataList(IEnumerable<T> items)
        {
            this.items = items.ToList();
        }

        public int Count => items.Count;

        public T this[int index] => items[index];

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SortCriteria
    {
    }

    public interface IFilterCriteria
    {
    }

    /// <summary>EqualTo compares as text without regard to case; Like takes % and _ as wildcards.</summary>
    public class ComparisonFilterCriteria : IFilterCriteria
    {
        public enum Operation { EqualTo, Equal = EqualTo, Like }

        private readonly MutableEntityFieldDescriptor field;
        private readonly Operation operation;
        private readonly string value;

        public ComparisonFilterCriteria(MutableEntityFieldDescriptor field, Operation operation, object value)
        {
            this.field = field ?? throw new ArgumentNullException(nameof(field));
            this.operation = operation;
            this.value = Convert.ToString(value) ?? "";
        }

        internal bool IsMatch(Row row)
        {
            string text = Convert.ToString(field.SavedValue(row)) ?? "";
            if (operation == Operation.Like)
            {
                string pattern = "^" + Regex.Escape(value).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(text, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            return string.Equals(text, value, StringComparison.OrdinalIgnoreCase);
        }
    }
}

namespace Act.Shared.ComponentModel
{
    /// <summary>Marks a control that Act! can place on its layouts.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomControlAttribute : Attribute
    {
        public CustomControlAttribute(bool isCustomControl)
        {
            IsCustomControl = isCustomControl;
        }

        public bool IsCustomControl { get; }
    }
}
