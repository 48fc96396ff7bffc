// Stand-in for the DataGridViewPlus control, which no registry serves: a DataGridView does its work.
namespace DataGridViewPlus
{
    public class DataGridViewPlus : System.Windows.Forms.DataGridView
    {
    }
}
