using System;
using System.Windows.Forms;

/* Tabless control library
 * 
 * This control was developed by simply inheriting the stock TabControl and 
 * intercepting the TCM_ADJUSTRECT message.  No additional drawing is performed.
 */
public class TablessControl : TabControl  {
	
	protected override void WndProc(ref Message m)
	{
		if (DesignMode || m.Msg != 0x1328) {
            base.WndProc(ref m);
        } else {
            m.Result = (IntPtr)1;
        }
    }

    private void HideTabs()
    {
        SuspendLayout();
        ResumeLayout(false);
    }

    // Constructor 
    public TablessControl()
    {
        HideTabs();
    }
}
