namespace MideTro.Plugin
{
    public partial class ucConfig
    {
        /// <summary>
        /// The page is fully built by InitializeComponent, so nothing is prepared beforehand.
        /// </summary>
        private static void PrepareControl(ucConfig page)
        {
        }
    }
}
