/*
 * Watches every message the application's message loop dispatches, looks up the control each one
 * targets, and raises a one-time event the first time a form captioned as the activity or history
 * window is seen. The constructor registers the filter, so matching starts as soon as an instance
 * exists. Each found flag, once set, stops later matches for its window.
 */
using System.Windows.Forms;


namespace MideTro.QuickNotes
{
    public class WindowManager : IMessageFilter
    {
        public bool ActivityWindowFound { get; private set; }
        public bool HistoryWindowFound { get; private set; }

        public event ActivityWindowOpenEventHandler OnActivityWindowOpen;
        public event HistoryWindowOpenEventHandler OnHistoryWindowOpen;

        protected virtual void ActivityWindowOpened(Form window)
        {
            if (OnActivityWindowOpen != null) { OnActivityWindowOpen(window); }
        }

        protected virtual void HistoryWindowOpened(Form window)
        {
            if (OnHistoryWindowOpen != null) { OnHistoryWindowOpen(window); }
        }

        public WindowManager()
        {
            Application.AddMessageFilter(this);
        }

        private static string GetResourceString(int id)
        {
            return global::Resources.ResourceStrings.sj(id);
        }

        public bool PreFilterMessage(ref Message message)
        {
            Control control = Control.FromHandle(message.HWnd);
            // Only a form counts: a button or label with the same caption is passed over.
            if (control is Form)
            {
                // Activity is tested first, so a form captioned "Activity" never reaches the
                // history test.
                if (!ActivityWindowFound && control.Text == "Activity")
                {
                    // The flag is set before the event is raised, so messages handled during the
                    // event handler cannot raise it again.
                    ActivityWindowFound = true;
                    ActivityWindowOpened(control as Form);
                }
                else if (!HistoryWindowFound && (control.Text == "History" || control.Text == GetResourceString(1714) || control.Text == GetResourceString(1740)))
                {
                    HistoryWindowFound = true;
                    HistoryWindowOpened(control as Form);
                }
            }
            // Returning false lets every message continue to its window, so the filter only
            // observes.
            return false;
        }
    }
}
