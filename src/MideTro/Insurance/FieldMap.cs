namespace MideTro.Insurance
{
    /// <summary>
    /// A field map entry.
    /// </summary>
    public class FieldMap
    {
        /// <summary>
        /// Field in Excel file version of client dataset.
        /// </summary>
        public string ExcelField { get; set; }

        /// <summary>
        /// Field in Act! contact record.
        /// </summary>
        public string ActField { get; set; }
    }
}
