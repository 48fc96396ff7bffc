using System;
using System.Windows.Forms;
using System.Drawing;
using Act.Framework;
using MideTro.Lic;

namespace MideTro.QuickNotes
{
    /// <summary>
    /// QuickNote plugin for Act!Premium
    /// </summary>
    public partial class QuickNotes : MideTro.Plugin.CPlugin
    {
#region Plugin Code
        private ucQuickNotesConfig configDisplay;

        // Act for Windows provided space for this plugin to show forms on the screen.
        private Act.UI.ActApplication m_ActApplication = null;
        public Act.UI.ActApplication ActApp
        {
            get { return m_ActApplication; }
            set { m_ActApplication = value; }
        }

        private  WindowManager m_winMgr;
        private ConfigurationStore m_configStore;
        private ConfigurationItem m_itemConfig;
        private System.Windows.Forms.Button m_btnShowQNItems;
        private System.Windows.Forms.ContextMenuStrip m_ctxtMenuQNItems;
        /// <summary>
        /// Run any code that is needed at Act! Logon
        /// </summary>
        public void OnActLogon() 
        {
            // Check if license activated or not
            if (QLicenseManager.GetInstance.IsLicenseActivated())
            {
                // Nothing is hooked up when the licence is not activated, so no button appears and
                // m_configStore and m_itemConfig stay null. OnSave and ConfigurationInterface then
                // depend on those fields.
                m_winMgr = new WindowManager(); 

                m_winMgr.OnActivityWindowOpen += new ActivityWindowOpenEventHandler(onActivityWinOpen);  
                m_winMgr.OnHistoryWindowOpen += new HistoryWindowOpenEventHandler(onHistoryWinOpen); 

                // The window manager sees messages only after it is registered as a message
                // filter; the open events are subscribed first so no window is missed.
                Application.AddMessageFilter(m_winMgr);

                // Load configuration
                m_configStore = new ConfigurationStore(getConfigFolder());
                // A missing configuration comes back as null and is replaced by the seeded
                // defaults below, so m_itemConfig is never null once the licence is activated.
                m_itemConfig = (ConfigurationItem)m_configStore.getConfig();
                if (m_itemConfig == null)
                    m_itemConfig = ConfigurationItem.Seed();
            }    
        }

        /// <summary>
        /// Show Quick Note item button in History form
        /// </summary>
        /// <param name="window">The History window</param>
        private void onHistoryWinOpen(Form window)
        {
            System.Windows.Forms.Button btnShowQNItems = new System.Windows.Forms.Button();
            btnShowQNItems.Name = "windows_aero";
            // Code point 8595 is a downward arrow, which marks the button as opening a drop-down.
            btnShowQNItems.Text = "New QuickNote" + char.ConvertFromUtf32(8595);
            btnShowQNItems.Height = 20;
            
            btnShowQNItems.Width = 105;
            window.Controls.Add(btnShowQNItems);
            btnShowQNItems.BringToFront();
            // The location is set after the control is added, so window.Width is the form's current
            // width. The button sits 15 pixels from the right edge and at the top; the activity
            // window uses 5.
            btnShowQNItems.Location = new System.Drawing.Point(window.Width - btnShowQNItems.Width - 15, 0);
            btnShowQNItems.Image = ButtonImageProvider.GetNewNoteImage();
            btnShowQNItems.ImageAlign = ContentAlignment.MiddleLeft;
            btnShowQNItems.TextAlign = ContentAlignment.MiddleRight;
            btnShowQNItems.Click += new System.EventHandler(onShowMenu_click);
        }

        /// <summary>
        /// Show Quick Note item button in Activity form
        /// </summary>
        /// <param name="window">The Activity window</param>
        private void onActivityWinOpen(Form window)
        {
            System.Windows.Forms.Button btnShowQNItems = new System.Windows.Forms.Button();
            btnShowQNItems.Name = "windows_aero";
            btnShowQNItems.Text = "New QuickNote" + char.ConvertFromUtf32(8595);
            btnShowQNItems.Height = 20;
            btnShowQNItems.Width = 105;
            window.Controls.Add(btnShowQNItems);
            btnShowQNItems.BringToFront();
            btnShowQNItems.Location = new System.Drawing.Point(window.Width - btnShowQNItems.Width - 5, 0);
            btnShowQNItems.Image = ButtonImageProvider.GetNewNoteImage();
            btnShowQNItems.ImageAlign = ContentAlignment.MiddleLeft;
            btnShowQNItems.TextAlign = ContentAlignment.MiddleRight;
            btnShowQNItems.Click += new System.EventHandler(onShowMenu_click);
        }

        /// <summary>
        /// Show menu event handler
        /// </summary>
        /// <param name="sender">The button that was clicked</param>
        /// <param name="e">Event Arguments</param>
        private void onShowMenu_click(Object sender, EventArgs e)
        {
            LoadMenu(sender);
            // The menu is shown under m_btnShowQNItems, which LoadMenu has just set to the clicked
            // button, so it opens below whichever window's button was pressed. LoadMenu must run
            // first; on the first click the field is otherwise null.
            m_ctxtMenuQNItems.Show(m_btnShowQNItems, new System.Drawing.Point(0, m_btnShowQNItems.Size.Height));
        }

        /// <summary>
        /// Load list of menu item
        /// </summary>
        /// <param name="sender">The button that was clicked, or null to keep the last one</param>
        private void LoadMenu(Object sender = null)
        {
            if (sender != null)
                m_btnShowQNItems = (System.Windows.Forms.Button)sender;

            // A new menu is built on every click, so notes changed in the configuration appear on
            // the next click without reopening the window. The previous one is disposed.
            m_ctxtMenuQNItems?.Dispose();
            m_ctxtMenuQNItems = new ContextMenuStrip();

            foreach (NoteItem o_note in m_itemConfig.Notes)
            {
                // Items.Add(string) already adds the item to the menu and returns it; the click
                // handler is attached to that returned item.
                System.Windows.Forms.ToolStripItem menuItem = m_ctxtMenuQNItems.Items.Add(o_note.Name);
                menuItem.Click += new EventHandler(addQuickNote);
                m_ctxtMenuQNItems.Items.Add(menuItem);
            }
        }

        public void InitializeUI()
        {
        }

        /// <summary>
        /// Respond to when the user saves document settings
        /// </summary>
        /// <returns>return true if no problems</returns>
        public bool OnSave()
        {
            try
            {
                m_configStore.saveConfig(configDisplay.GetConfig());
                return true;
            }
            catch (Exception ex)
            {
                // The caption is the plugin Name. Returning false tells the host that the save
                // failed.
                System.Windows.Forms.MessageBox.Show("An error occured while saving.\n" + ex.Message, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Respond to when Act! closes
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Get media folder of current workgroup 
        /// </summary>
        /// <returns></returns>
        private string getConfigFolder()
        {
            string sPath = ActApp.ActFramework.SupplementalFileManager.Workgroup.GetTypePath(Act.Framework.SupplementalFiles.SupplementalType.Media, true);

            // This throws if the path is empty. Adding a trailing backslash lets callers append a
            // file name directly, so "C:\\Media" becomes "C:\\Media\\".
            if (!sPath.Substring(sPath.Length - 1, 1).Equals("\\"))
            {
                sPath = sPath + "\\";
            }
            return sPath;
        }
        /// <summary>
        /// User control property for the plug-in
        /// </summary>
        public System.Windows.Forms.UserControl ConfigurationInterface
        {
            get
            {
                // Show configuration form only for administrator
                if (IsAdministrator())
                {
                    // The editor is refreshed from the live configuration each time it is
                    // requested. Non-administrators get null and therefore no settings page.
                    configDisplay.LoadConfig(m_itemConfig); // Show configurations               
                    return configDisplay;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Check if current logged in user is an administrator
        /// </summary>
        /// <returns>true/false</returns>
        public bool IsAdministrator()
        {
            bool result = false;
            // Only an exact match with the Administrator role ID counts, so other roles with wide
            // permissions are refused.
            if (ActApp.ActFramework.CurrentUser.Role.RoleID == ActApp.ActFramework.Roles.Role_Administrator.RoleID)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Properties inherited from CPlugin.
        /// </summary>
        public string Author
        {
#region Purpose
            get { return "Alex Sample"; }
#endregion Purpose
        }
        public string Description
        {
#region Purpose
            get { return "Quick Note on History Tab"; }
#endregion Purpose
        }
        public string Name
        {
#region Purpose
            get { return "FF - QN Fast Note"; }
#endregion Purpose
        }
        public string Version
        {
#region Purpose
            get { return "1.5"; }
#endregion Purpose
        }
#endregion Plugin Code
        public QuickNotes()
        {
            // The configuration control is created once here and reused for every
            // ConfigurationInterface request and for OnSave.
            configDisplay = new ucQuickNotesConfig();            
            InitializeInstance(this);
        }   
    }
}
