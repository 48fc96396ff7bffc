using System.Collections.Generic;

namespace MideTro.Insurance
{
    /// <summary>
    /// A saved import setup: each Excel column's target field, the three match fields, the
    /// duplicate action and whether duplicates are checked.
    /// </summary>
    public class ImportMap
    {
        public List<FieldMap> FieldMapList { get; set; } = new List<FieldMap>();

        public string FirstMatch { get; set; }

        public string SecondMatch { get; set; }

        public string ThirdMatch { get; set; }

        public string DupeAction { get; set; }

        public bool EnableDupeChecking { get; set; }
    }
}
