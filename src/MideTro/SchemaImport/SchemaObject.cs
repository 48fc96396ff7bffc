/*
 * Holds a named schema entry with its schema text, details, and two lists of layout objects, one
 * for layouts and one for labels. The object only stores data, and ToString gives its name for
 * display.
 */
using System.Collections.Generic;

namespace MideTro.SchemaImport
{
    public class SchemaObject
    {
        private string m_name;
        private string m_schema;
        private string m_details;
        private List<MideTro.SchemaImport.Resources.LayoutObject> m_layouts;
        private List<MideTro.SchemaImport.Resources.LayoutObject> m_labels;

        

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Schema
        {
            get { return m_schema; }
            set { m_schema = value; }
        }
        public string Details
        {
            get { return m_details; }
            set { m_details = value; }
        }

        public List<MideTro.SchemaImport.Resources.LayoutObject> Layouts
        {
            get { return m_layouts; }
            set { m_layouts = value; }
        }

        public List<MideTro.SchemaImport.Resources.LayoutObject> Labels
        {
            get { return m_labels; }
            set { m_labels = value; }
        }

        /// <summary>
        /// Both lists start empty so callers can add items at once, though the setters may later
        /// replace them with null.
        /// </summary>
        public SchemaObject()
        {
            Layouts = new List<MideTro.SchemaImport.Resources.LayoutObject>();
            Labels = new List<MideTro.SchemaImport.Resources.LayoutObject>();
        }

        /// <summary>
        /// Returns null until Name is assigned.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }


}
