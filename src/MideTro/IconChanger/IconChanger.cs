using System;
using System.Drawing;
using System.Windows.Forms;
using Act.UI;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace MideTro.IconChanger
{
    public class IconChanger : Plugin.CPlugin
    {
        /// <summary>
        /// Holds the logo the program showed before any replacement, so it can be put back. It is
        /// captured only once, on the first replacement, and never reset.
        /// </summary>
        Image _originalImage = null;
        ucIconChanger _configurationControl;
        string tempPath;

        public IconChanger() : base()
        {
            // Create the user control for editing configuration data.
            _configurationControl = new ucIconChanger();
            // Path.GetTempPath already ends with a separator, so the path gets a doubled
            // backslash, which Windows treats as one. The result names a single file, not a
            // folder, and every download or copy overwrites it.
            tempPath = Path.GetTempPath() + @"\MideTroIconChanger";
        }

        public Act.UI.ActApplication ActApp { get; set; }

        #region CPlugin implementation

        /// <summary>
        /// The plugin's name.
        /// </summary>
        public string Name { get { return strings.ksIC_Name; } }

        /// <summary>
        /// The plugin's friendly description.
        /// </summary>
        public string Description { get { return strings.ksIC_Description; } }

        /// <summary>
        /// The plugin's author (your company's name).
        /// </summary>
        public string Author { get { return strings.ksIC_Author; } }

        /// <summary>
        /// The plugin's user interface, available to administrators only.
        /// </summary>
        public UserControl ConfigurationInterface
        {
            get
            {
                if (IsAdministrator())
                    return _configurationControl;
                return null;
            }
        }

        /// <summary>
        /// The version of the plugin (in dotted notation).
        /// </summary>
        public string Version { get { return strings.ksIC_Version; } }

        /// <summary>
        /// Determines if the current user has access to edit the plugin config data.
        /// </summary>
        /// <returns>Returns true if the current user has access to edit the plugin config data.</returns>
        public bool IsAdministrator()
        {
            if (ActApp.ActFramework.CurrentUser.Role.RoleID == ActApp.ActFramework.Roles.Role_Administrator.RoleID)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gets the configuration folder path with which the plugin operates.
        /// </summary>
        /// <returns>Returns the configuration folder path with which the plugin operates.</returns>
        private string GetDataPath()
        {
            // Both the folder type and the create flag are passed to the workgroup supplemental file
            // manager as they stand.
            string sReturn = ActApp.ActFramework.SupplementalFileManager.Workgroup.GetTypePath(Act.Framework.SupplementalFiles.SupplementalType.Images, true);
            // Adds a trailing backslash so the configuration class gets a folder path. An empty
            // string returned here would throw, since Substring would start at -1.
            if (!sReturn.Substring(sReturn.Length - 1, 1).Equals(@"\"))
                sReturn += @"\";

            return sReturn;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Called when the end user saves the plugin configuration page.
        /// </summary>
        /// <returns>Returns true to indicate that the save succeeded or false to prevent the Act! Premium configuration page from closing.</returns>
        public bool OnSave()
        {
            try
            {
                // Non-administrators get true without anything being saved, so the page still
                // closes for them.
                if (this.IsAdministrator())
                {
                    Plugin.CConfiguration cConfig = new Plugin.CConfiguration(GetDataPath());            // Create new CConfiguration object.
                    string curImage = _configurationControl.tbFilePath.Text;

                    ConfigurationItem oCI = new ConfigurationItem();
                    oCI.ImagePath = curImage;
                    oCI.IsLocal = _configurationControl.rbLocal.Checked;
                    oCI.IsURL = _configurationControl.rbURL.Checked;
                    oCI.SaveLocalCopy = _configurationControl.ckbSaveLocalCopy.Checked;

                    cConfig.SaveConfigurationItem(oCI);

                    // An empty path restores the original logo, while a non-empty one reloads and
                    // applies the saved settings.
                    if (!string.IsNullOrEmpty(_configurationControl.tbFilePath.Text))
                        InitializeUI(false);
                    else
                        this.InitializeUI(true);
                }
                return true;
            }
            catch (Exception oEx)
            {
                MessageBox.Show(strings.kcICsaveFailure + oEx.Message, this.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
        }

        /// <summary>
        /// Loads the saved configuration into the configuration page and applies the configured image.
        /// </summary>
        public void InitializeUI()
        {
            try
            {
                Plugin.CConfiguration oConfig = new Plugin.CConfiguration(GetDataPath());
                // A null result means nothing has been saved yet, so the page stays at its
                // defaults and the logo is left alone.
                ConfigurationItem oCI = (ConfigurationItem)oConfig.LoadConfigurationItem();
                if (oCI == null)
                    return;

                // The preview is cleared only for an empty path and is never filled here.
                if (string.IsNullOrEmpty(oCI.ImagePath))
                    _configurationControl.pbImage.Image = null;
                _configurationControl.rbLocal.Checked = oCI.IsLocal;
                _configurationControl.rbURL.Checked = oCI.IsURL;
                _configurationControl.ckbSaveLocalCopy.Checked = oCI.SaveLocalCopy;
                _configurationControl.tbFilePath.Text = oCI.ImagePath;

                // Passing false applies the configured image rather than restoring the original.
                InitializeUI(false);
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, strings.ksIC_Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// When delete is true, every matching picture gets the remembered original back and
        /// nothing is loaded. When it is false, the image comes from the text box, not the saved
        /// path, so unsaved edits on the page are used.
        /// </summary>
        private void InitializeUI(bool delete = false)
        {
            Plugin.CConfiguration oConfig = new Plugin.CConfiguration(GetDataPath());
            ConfigurationItem oCI = (ConfigurationItem)oConfig.LoadConfigurationItem();

            Control.ControlCollection ctrl = ActApp.Controls;
            // Only direct children of the top-level controls are searched, so a logo nested deeper
            // is never found.
            foreach (Control control in ctrl)
            {
                if (control.HasChildren)
                {
                    foreach (Control c in control.Controls)
                    {
                        if (c.Name.ToLower() == "q7picture")
                        {
                            // If the control has this name but is not a PictureBox, the cast gives
                            // null, and setting its image throws outside any handler.
                            PictureBox pictureBox = c as PictureBox;
                            //Restore the original picture, or remember it before it gets replaced.
                            if (delete == true)
                            {
                                if (_originalImage != null)
                                    pictureBox.Image = _originalImage;
                                continue;
                            }
                            else
                            {
                                // The original is remembered before the first replacement, so a
                                // later restore still has it.
                                if (_originalImage == null)
                                    _originalImage = pictureBox.Image;
                            }

                            // Anything other than a local file, including the web address option,
                            // goes to the download branch.
                            if (oCI.IsLocal)
                            {
                                try
                                {
                                    //If the configured image exists, use it and keep a copy in the tempPath file.
                                    if (File.Exists(_configurationControl.tbFilePath.Text))
                                    {
                                        // The image is read from a copy in memory, so the source
                                        // file is not kept locked while it is shown.
                                        pictureBox.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(_configurationControl.tbFilePath.Text)));
                                        pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                                        // File.Copy without overwrite fails when the target
                                        // exists, so the old fallback copy is deleted first.
                                        if (File.Exists(tempPath))
                                            File.Delete(tempPath);
                                        File.Copy(_configurationControl.tbFilePath.Text, tempPath);
                                    }
                                    //Else if a path is configured and the tempPath file exists, use it.
                                    else if (!string.IsNullOrEmpty(_configurationControl.tbFilePath.Text) && File.Exists(tempPath))
                                    {
                                        pictureBox.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(tempPath)));
                                        pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(_configurationControl.tbFilePath.Text))
                                    {
                                        //Copy the image from online path to the tempPath file.
                                        try
                                        {
                                            // Any download or decode failure falls through to the
                                            // cached temp copy. With no copy, the current picture
                                            // stays.
                                            WebRequest oWebRequest = WebRequest.Create(_configurationControl.tbFilePath.Text);
                                            using (WebResponse response = oWebRequest.GetResponse())
                                            using (Stream stream = response.GetResponseStream())
                                            {
                                                // The image keeps a copy in memory, which outlives
                                                // the response stream.
                                                MemoryStream buffer = new MemoryStream();
                                                stream.CopyTo(buffer);
                                                Image image = Image.FromStream(buffer);
                                                pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                                                pictureBox.Image = image;
                                                // The downloaded image is cached in the temp file so
                                                // it can be shown when the address cannot be
                                                // reached.
                                                File.WriteAllBytes(tempPath, buffer.ToArray());
                                            }
                                        }
                                        //If the image can't be downloaded, load it from tempPath.
                                        catch
                                        {
                                            if (File.Exists(tempPath))
                                            {
                                                pictureBox.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(tempPath)));
                                                pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the user logs on to Act!. Applies the configured image if the licence is activated.
        /// </summary>
        public void OnActLogon()
        {
            // Without an activated licence the add-in does nothing at logon, and the logo stays
            // unchanged.
            var oLM = MideTro.Lic.QLicenseManager.GetInstance;
            if (!oLM.IsLicenseActivated())
                return;

            InitializeUI();
        }

        #endregion

    }
}
