/*
 * Delegates for handlers that receive the opened activity or history window.
 */
using System.Windows.Forms;

namespace MideTro.QuickNotes
{
    public delegate void ActivityWindowOpenEventHandler(Form window);

    public delegate void HistoryWindowOpenEventHandler(Form window);
}
