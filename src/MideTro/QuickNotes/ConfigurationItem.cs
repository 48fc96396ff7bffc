using System.Collections.Generic;

namespace MideTro.QuickNotes
{
    /// <summary>
    /// The quick notes offered on the History and Activity windows.
    /// </summary>
    public class ConfigurationItem
    {
        public List<NoteItem> Notes { get; set; } = new List<NoteItem>();

        /// <summary>
        /// The notes used until an administrator saves others.
        /// </summary>
        public static ConfigurationItem Seed()
        {
            ConfigurationItem item = new ConfigurationItem();
            item.Notes.Add(new NoteItem("Left message") { NoteValues = { "Left a message.", "Will call again." } });
            item.Notes.Add(new NoteItem("No answer") { NoteValues = { "Called, no answer." } });
            item.Notes.Add(new NoteItem("Meeting booked") { NoteValues = { "Meeting booked.", "Confirmation sent." } });
            return item;
        }
    }
}
