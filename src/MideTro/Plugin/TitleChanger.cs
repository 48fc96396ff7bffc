/*
 * Replaces the host window's title and the text of the "Home" navigation group with values kept in
 * a JSON config file in the workgroup's Plugins folder. OnActLogon does nothing unless the license
 * is activated. Otherwise it opens the store, hooks view-change, text-change and logoff events,
 * applies the title at once and fills the configuration control. OnLogin reapplies the title on
 * every window text change, GetNavBarMenu sets the Home label on a view change, and OnLogOff
 * unhooks and restores the captured title. OnSave lets administrators write new values and apply
 * them immediately.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Newtonsoft.Json;
using Act.UI;
using Act.Framework;
using Act.Framework.Roles;
using Act.Framework.SupplementalFiles;
using Act.Shared.Windows.Forms.Navigation;
using MideTro.PluginInterface; 
using MideTro.Lic;
using App.Storage;
using App.Models;

namespace MideTro.Plugin
{
    public class TitleChanger : CPlugin
    {

        #region Members
        /// <summary>
        /// Backing field for ActApp, which the host must set before OnActLogon, since every handler
        /// and IsAdministrator dereference it.
        /// </summary>
        private ActApplication _actApp = null;
        private JsonFileStore _objConfiguration = null;
        private ucConfig _ucConfiguration = null;
        private NavBar _objNavBarMain = null;
        /// <summary>
        /// Captured by the first OnLogin that finds it empty, and written back on logoff or when
        /// the configured title is empty.
        /// </summary>
        private String _strOriginalTitle;
        /// <summary>
        /// Last config loaded or saved; OnLogin can leave it null when the file yields nothing.
        /// </summary>
        private AppConfig _objTitleBarConfig;
        #endregion


        #region Properties
        public ActApplication ActApp
        {
            get
            {
                return _actApp;
            }

            set
            {
                _actApp = value;
            }
        }
        #endregion

        #region Methods
        public void InitializeUI()
        {
            try
            {
                // A null load falls back to a new AppConfig, so the text boxes show whatever its
                // getters return by default.
                _objTitleBarConfig = (AppConfig)(_objConfiguration.Load() ?? new AppConfig());
                _ucConfiguration.tbCompanyName.Text = _objTitleBarConfig.GetLabel();
                _ucConfiguration.tbTitle.Text = _objTitleBarConfig.GetTitle();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Title Changer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public string Name
        {
            get
            {
                return "Title Changer";
            }
        }

        public string Description
        {
            get
            {
                return "Allows a user to change Title bar on main screen of the ACT! application.";
            }
        }

        public string Author
        {
            get
            {
                return "MideTro Software";
            }
        }

        public string Version
        {
            get
            {
                return Global.PluginVersion;
            }
        }

        public int MinimumActVersion
        {
            get
            {
                return 13;
            }
        }

        public UserControl ConfigurationInterface
        {
            get
            {
                // Non-administrators get no control; administrators get the text boxes refilled
                // from the file each time the property is read.
                if (this.IsAdministrator())
                {
                    //Initialize the User Interface for the configuration. 
                    InitializeUI();
                    return _ucConfiguration;
                }
                else
                {
                    return null;
                }
            }
        }

        public bool IsAdministrator()
        {
            if (ActApp.ActFramework.CurrentUser.Role.RoleID == ActApp.ActFramework.Roles.Role_Administrator.RoleID)
            {
                return true;
            }

            return false;
        }

        public void Dispose()
        {

        }

        public void OnActLogon()
        {
            if (QLicenseManager.GetInstance.IsLicenseActivated())
            {
                _objConfiguration = new JsonFileStore(GetWorkgroupFileLocation());

                ActApp.CurrentViewChanged += new EventHandler(OnTitleBarChanged);

                ActApp.TextChanged += new EventHandler(OnLogin);

                ActApp.BeforeLogoff += new EventHandler(OnLogOff);

                // Applies the configured title right away, because TextChanged only reports later
                // changes.
                OnLogin(null, null);

                InitializeUI();
            }
        }

        private void OnLogOff(object sender, EventArgs e)
        {
            // Removing with a new delegate instance works because delegates compare equal by
            // target and method.
            ActApp.CurrentViewChanged -= new EventHandler(OnTitleBarChanged);

            ActApp.TextChanged -= new EventHandler(OnLogin);

            //Restore the original title
            ActApp.Text = _strOriginalTitle;

            //unsubscribe from event, as logoff 
            ActApp.BeforeLogoff -= new EventHandler(OnLogOff);
        }

        private void OnTitleBarChanged(Object sender, EventArgs e)
        {
            GetNavBarMenu();
        }

        private void OnLogin(Object sender, EventArgs e)
        {
            // All exceptions are swallowed so nothing propagates back into the host's event.
            try
            {
                //Store the original text.
                if (string.IsNullOrEmpty(_strOriginalTitle))
                {
                    _strOriginalTitle = ActApp.Text;
                }

                // The file is re-read on every text change, so the title follows the saved config
                // rather than a cached copy.
                _objTitleBarConfig = (AppConfig)_objConfiguration.Load();

                if (_objTitleBarConfig == null)
                {
                    return;
                }

                //Change main Title bar header
                if (!string.IsNullOrEmpty(_objTitleBarConfig.GetTitle()))
                {
                    if (ActApp.Text != _objTitleBarConfig.GetTitle())
                    {
                        // The handler is detached while writing Text so the assignment does not
                        // re-enter OnLogin, then reattached.
                        ActApp.TextChanged -= new EventHandler(OnLogin);

                        ActApp.Text = _objTitleBarConfig.GetTitle();

                        ActApp.TextChanged += new EventHandler(OnLogin);
                    }
                }
                else
                {
                    ActApp.TextChanged -= new EventHandler(OnLogin);
                    ActApp.TextChanged -= new EventHandler(OnLogin);

                    // An empty configured title puts back the title captured at first login, again
                    // with the handler detached.
                    ActApp.Text = _strOriginalTitle;

                    ActApp.TextChanged += new EventHandler(OnLogin);
                }
            }
            catch
            {
                //Block the event
            }
        }

        private String GetWorkgroupFileLocation()
        {
            String strWorkGroup = ActApp.ActFramework.SupplementalFileManager.Workgroup.GetTypePath(SupplementalType.UserApplicationStore, true);

            // The resulting path is the store path followed by Plugins\Title Changer.cfg, the same
            // file OnSave writes.
            strWorkGroup += (strWorkGroup.Substring(strWorkGroup.Length - 1, 1).Equals(@"Plugins\Title Changer.cfg")
                                ? ""
                                : @"Plugins\Title Changer.cfg");

            return strWorkGroup;
        }

        private void GetNavBarMenu()
        {
            try
            {
                // Replaces the placeholder NavBar made in the constructor with the host's control
                // under that key.
                _objNavBarMain = (NavBar)ActApp.Controls["NAVIGATIONBAR"];

                //find the home group
                NavBarGroup nbGroup = (NavBarGroup)_objNavBarMain.Groups["Home"]; 

                // An empty label resets the group to "Home"; otherwise the label is written only
                // when it differs.
                if (string.IsNullOrEmpty(_objTitleBarConfig.GetLabel()))
                {
                    nbGroup.Text = "Home";
                }
                else
                {
                    if (nbGroup.Text != _objTitleBarConfig.GetLabel())
                    {
                        nbGroup.Text = _objTitleBarConfig.GetLabel();
                    }
                }

                // Unhooking happens only after a successful pass; if anything above throws, the
                // handler stays attached and the next view change retries.
                ActApp.CurrentViewChanged -= new EventHandler(OnTitleBarChanged);
            }
            catch (Exception)
            {
                //Do nothing
            }
        }
        
        public bool OnSave()
        {
            try
            {
                if (IsAdministrator())
                {
                    // Uses the same file path as the store opened in OnActLogon.
                    JsonFileStore objConfiguration = new JsonFileStore(GetWorkgroupFileLocation());

                    // A fresh config is built, so only the title and label typed in the text boxes
                    // are saved.
                    _objTitleBarConfig = new AppConfig();

                    string strTitle = _ucConfiguration.tbTitle.Text;
                    string strCompanyName = _ucConfiguration.tbCompanyName.Text;

                    _objTitleBarConfig.SetTitle(strTitle);
                    _objTitleBarConfig.SetLabel(strCompanyName);

                    objConfiguration.Save(_objTitleBarConfig);

                    //Force the refresh of the menu
                    GetNavBarMenu();

                    // Setting Text fires TextChanged, and OnLogin then reloads the just-saved
                    // file, finds the title equal and writes nothing more.
                    ActApp.Text = _objTitleBarConfig.GetTitle();
                }
            }
            catch (Exception)
            {
                // Any failure in saving or refreshing reports false; a non-administrator falls
                // through to true without saving.
                return false;
            }
            return true;
        }
        #endregion

        #region Constructor
        public TitleChanger()
        {
            _ucConfiguration = new ucConfig();
            _objNavBarMain = new NavBar();
        }

        #endregion
    }
}
