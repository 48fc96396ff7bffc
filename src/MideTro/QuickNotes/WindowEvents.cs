using System.Windows.Forms;

namespace MideTro.QuickNotes
{
    public delegate void ActivityWindowOpenEventHandler(Form o);

    public delegate void HistoryWindowOpenEventHandler(Form o);
}
