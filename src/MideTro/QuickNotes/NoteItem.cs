/*
 * A named note holding a list of string values, whose equality and hash code depend only on the
 * name, so notes sharing a name match whatever their values.
 */
using System.Collections.Generic;

namespace MideTro.QuickNotes
{
    public class NoteItem
    {
        public string Name { get; set; }

        public List<string> NoteValues { get; set; }

        public NoteItem()
        {
            NoteValues = new List<string>();
        }

        public NoteItem(string name)
        {
            NoteValues = new List<string>();
            this.Name = name;
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Returns false for null or non-NoteItem arguments; two items with null names compare
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                NoteItem item = obj as NoteItem;
                if (item == null)
                {
                    return false;
                }
                return item.Name == this.Name;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // A null name hashes to 0, consistent with Equals treating null names as equal.
            return Name == null ? 0 : Name.GetHashCode();
        }
        
    }
}
