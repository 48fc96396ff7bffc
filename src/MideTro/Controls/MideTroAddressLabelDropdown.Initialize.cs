namespace MideTro.Controls
{
    public partial class MideTroAddressLabelDropdown
    {
        /// <summary>
        /// Everything the dropdown needs is set up once it is placed, in OnCreateControl.
        /// </summary>
        private static void InitializeDropdown(MideTroAddressLabelDropdown dropdown)
        {
        }
    }
}
