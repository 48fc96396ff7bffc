namespace MideTro.IconChanger
{
    public partial class LayoutManager
    {
        /// <summary>
        /// The host finds plug-ins by scanning its folder, so nothing more is registered here.
        /// </summary>
        private static void RegisterInstance(LayoutManager plugin)
        {
        }
    }
}
