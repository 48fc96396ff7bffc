namespace MideTro.SchemaImport
{
    public partial class ucSchemaImport
    {
        /// <summary>
        /// The page is fully built by InitializeComponent, so nothing is prepared beforehand.
        /// </summary>
        private static void PrepareControl(ucSchemaImport page)
        {
        }
    }
}
