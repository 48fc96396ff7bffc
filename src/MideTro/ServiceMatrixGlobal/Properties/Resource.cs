/*
 * Fixed names and texts for the service matrix update: its table, field and pick list names, a
 * LIKE wildcard, and its prompts and progress window texts.
 */
namespace MideTro.ServiceMatrixGlobal.Properties
{
    /// <summary>
    /// The names of the service matrix tables and fields, and the messages of the update.
    /// </summary>
    internal static class Resource
    {
        internal const string PICKLISTITEMENTITYNAME = "Service Matrix";
        internal const string DATATABLENAME = "Service Matrix Data";
        internal const string CONTACTENTYTYNAME = "Service Matrix Contact";
        internal const string Name1 = "Service Table";
        internal const string Name2 = "Locked";
        internal const string CATEGORYREF = "Hours";
        internal const string SUBCATEGORYREF = "Sub Category";
        internal const string SUBSUBCATEGORYREF = "Sub Sub Category";
        internal const string STARTTIMEREF = "Start Time";
        internal const string PICKLISTITEMFIELDREF = "Pick List Item";
        internal const string TDATTRIBCODE = "Attribute Code";
        internal const string TDATTRIBCODESORT = "Attribute Code Sort";
        /// <summary>
        /// In a Like filter % stands for any run of characters, as in SQL, so "Ab%" matches "Abc"
        /// and "Ab".
        /// </summary>
        internal const string LIKEWILDCARD = "%";
        internal const string Title = "Service Matrix";
        internal const string selectAtLeaseOneContact = "Select at least one contact.";
        /// <summary>
        /// This text ends with a space and the next one begins with one, so a value placed between
        /// them needs no spaces of its own.
        /// </summary>
        internal const string ContactSelectedForOverwrite = "The service matrix of ";
        internal const string DoyouWantToSelect = " contact(s) will be rebuilt. Do you want to go on?";
        internal const string PleaseDefineEntityNames = "Please define the service table pick list.";
        internal const string ProcessCompleted = "The service matrix has been updated.";
        internal const string ProcessingInformation = "Processing contact:";
        internal const string progresswindowname = "ProgressWindow";
        internal const string ProgressWindowTitle = "Update Service Date";
    }
}
