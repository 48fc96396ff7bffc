namespace MideTro.AddressGlobal
{
    public partial class AddressTable
    {
        /// <summary>
        /// The host finds plug-ins by scanning its folder, so nothing more is registered here.
        /// </summary>
        private static void RegisterPlugin(AddressTable plugin)
        {
        }
    }
}
