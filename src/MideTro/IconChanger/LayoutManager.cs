/*
 * Offers to switch the current view to a layout whose name starts with a resource-defined prefix,
 * but only after the first view change finds such a layout among the contact layouts. Per-type
 * "don't ask again" flags come from a settings file in the workgroup's common-data folder. They
 * are shown inverted in four checkboxes on the configuration control, and they are written back
 * either by OnSave or by the prompt's never-ask option. ActApp must be set before OnActLogon,
 * which checks the licence and then has InitializeUI load the settings and attach the view-change
 * handler.
 */
using System;
using System.Linq;
using MideTro.Plugin;
using System.Windows.Forms;
using Act.UI.Designer.Layout;
using Act.UI;
using Act.UI.LayoutDesigner;
using Act.Framework.SupplementalFiles;
using Configuration;

namespace MideTro.IconChanger
{
    public partial class LayoutManager : CPlugin
    {
        /// <summary>
        /// Created once in the constructor and exposed as ConfigurationInterface; a ticked box
        /// means "ask for this record type".
        /// </summary>
        private ucLayoutChecker ucLayout;
        /// <summary>
        /// Read once at construction and used only as the caption of InitializeUI's error box.
        /// </summary>
        private string strMessageCaption;
        /// <summary>
        /// Created by InitializeUI; the view-change handler saves never-ask choices through it,
        /// while OnSave opens its own store on the same path.
        /// </summary>
        private ConfigurationStore cfdFile;
        /// <summary>
        /// Shared by the view-change handler and OnSave; null until one of InitializeUI or OnSave
        /// creates or loads it.
        /// </summary>
        ConfigurationItem ciConfigItem;
        /// <summary>
        /// Only the view-change handler sets this, after its first run, so the contact-layout scan
        /// happens at most once per instance.
        /// </summary>
        bool blnCalledFromSave;
        /// <summary>
        /// Set when that single scan finds a prefixed contact layout; nothing here resets it, so
        /// the first scan's result holds for the rest of the session.
        /// </summary>
        bool blnLayoutChanged;
        private ActApplication actApp;

        public LayoutManager()
        {
            ucLayout = new ucLayoutChecker();
            strMessageCaption = GetResourceString(678);
            RegisterInstance(this);
        }

        /// <summary>
        /// Init the user control ucLayoutChecker
        /// </summary>
        public void InitializeUI()
        {
            try
            {
                // The path is built from ActApp, so ActApp must already be set; any failure here
                // or in Load ends in the error box below.
                cfdFile = new ConfigurationStore(GetConfigurationFilePath());

                ciConfigItem = cfdFile.Load();
                // With no stored settings, a fresh item with its default flags is used and is not
                // saved until a later save.
                if (ciConfigItem == null)
                {
                    ciConfigItem = new ConfigurationItem();
                }

                // Each box is the inverse of its flag, and OnSave inverts it back, so both
                // directions must change together.
                ucLayout.ckbContact.Checked = (ciConfigItem.DontAskForLayoutChangeContact == false);
                ucLayout.ckbGroup.Checked = (ciConfigItem.DontAskForLayoutChangeGroup == false);
                ucLayout.ckbCompany.Checked = (ciConfigItem.DontAskForLayoutChangeCompany == false);
                ucLayout.ckbOpportunity.Checked = (ciConfigItem.DontAskForLayoutChangeOpportunity == false);

                // Removing the handler first is a no-op when it is not attached, and keeps a
                // repeated logon from subscribing twice and prompting twice per view change.
                ActApp.CurrentViewChanged -= new EventHandler(ActApp_CurrentViewChanged);
                ActApp.CurrentViewChanged += new EventHandler(ActApp_CurrentViewChanged);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message, strMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void ActApp_CurrentViewChanged(object sender, EventArgs e)
        {
            LayoutFileInfo[] layouts;
            int a = 0;

            // The first call scans contact layouts only, whatever view is open, and that one
            // result decides whether any type is ever prompted.
            if (!blnCalledFromSave)
            {
                layouts = ActApp.UILayoutDesignerManager.GetAvailableLayouts(LayoutType.Contact);
                for (a = 0; a < layouts.Length; a++)
                {
                    if (layouts[a].layoutName.StartsWith(GetResourceString(0)))
                    {
                        blnLayoutChanged = true;
                        break;
                    }
                }
                blnCalledFromSave = true;
            }

            if (!blnLayoutChanged)
            {
                return;
            }

            // One dialog is built per event, and at most one of the branches below uses it.
            LayoutCheckMessageBox lcmBox = new LayoutCheckMessageBox();
            lcmBox.SetMessage(GetResourceString(280));

            DialogResult drResult;

            // Branches are tested in order on the lowercased view name, and the first match wins,
            // so the resource text and literals only match if they are lowercase. For example, a
            // view named "Company List" becomes "company list" and reaches the company branch.
            if (ActApp.CurrentViewName.ToLower().Contains(GetResourceString(728)))
            {
                if (ciConfigItem.DontAskForLayoutChangeContact)
                {
                    return;
                }
                // If the view already uses a prefixed layout, no prompt is shown.
                if (ActApp.UILayoutDesignerManager.GetCurrentLayout(LayoutType.Contact).layoutName.StartsWith(GetResourceString(0)))
                {
                    return;
                }

                drResult = lcmBox.ShowDialog();
                // The never-ask flag is saved even when the answer is not Yes, and it applies from
                // the next view change.
                if (lcmBox.GetNeverAskAgain)
                {
                    ciConfigItem.DontAskForLayoutChangeContact = true;
                    cfdFile.Save(ciConfigItem);
                }
                if (drResult != DialogResult.Yes)
                {
                    return;
                }

                // Takes the first prefixed layout in array order; if none exists, the view keeps
                // its layout.
                layouts = ActApp.UILayoutDesignerManager.GetAvailableLayouts(LayoutType.Contact);
                for (a = 0; a < layouts.Length; a++)
                {
                    LayoutFileInfo lfi = layouts[a];
                    if (lfi.layoutName.StartsWith(GetResourceString(0)))
                    {
                        ActApp.UILayoutDesignerManager.SetCurrentLayout(lfi);
                        return;
                    }
                }
            }
            else if (ActApp.CurrentViewName.ToLower().Contains("company"))
            {
                if (ciConfigItem.DontAskForLayoutChangeCompany)
                {
                    return;
                }
                if (ActApp.UILayoutDesignerManager.GetCurrentLayout(LayoutType.Company).layoutName.StartsWith(GetResourceString(0)))
                {
                    return;
                }

                drResult = lcmBox.ShowDialog();
                if (lcmBox.GetNeverAskAgain)
                {
                    ciConfigItem.DontAskForLayoutChangeCompany = true;
                    cfdFile.Save(ciConfigItem);
                }
                if (drResult != DialogResult.Yes)
                {
                    return;
                }

                layouts = ActApp.UILayoutDesignerManager.GetAvailableLayouts(LayoutType.Company);
                for (a = 0; a < layouts.Length; a++)
                {
                    LayoutFileInfo lfi = layouts[a];
                    if (lfi.layoutName.StartsWith(GetResourceString(0)))
                    {
                        ActApp.UILayoutDesignerManager.SetCurrentLayout(lfi);
                        return;
                    }
                }
            }
            else if (ActApp.CurrentViewName.ToLower().Contains(GetResourceString(804)))
            {
                if (ciConfigItem.DontAskForLayoutChangeGroup)
                {
                    return;
                }
                if (ActApp.UILayoutDesignerManager.GetCurrentLayout(LayoutType.Group).layoutName.StartsWith(GetResourceString(0)))
                {
                    return;
                }

                drResult = lcmBox.ShowDialog();
                if (lcmBox.GetNeverAskAgain)
                {
                    ciConfigItem.DontAskForLayoutChangeGroup = true;
                    cfdFile.Save(ciConfigItem);
                }
                if (drResult != DialogResult.Yes)
                {
                    return;
                }

                layouts = ActApp.UILayoutDesignerManager.GetAvailableLayouts(LayoutType.Group);
                for (a = 0; a < layouts.Length; a++)
                {
                    LayoutFileInfo lfi = layouts[a];
                    if (lfi.layoutName.StartsWith(GetResourceString(0)))
                    {
                        ActApp.UILayoutDesignerManager.SetCurrentLayout(lfi);
                        return;
                    }
                }
            }
            else if (ActApp.CurrentViewName.ToLower().Contains("opportunity"))
            {
                if (ciConfigItem.DontAskForLayoutChangeOpportunity)
                {
                    return;
                }
                if (ActApp.UILayoutDesignerManager.GetCurrentLayout(LayoutType.Opportunity).layoutName.StartsWith(GetResourceString(0)))
                {
                    return;
                }

                drResult = lcmBox.ShowDialog();
                if (lcmBox.GetNeverAskAgain)
                {
                    ciConfigItem.DontAskForLayoutChangeOpportunity = true;
                    cfdFile.Save(ciConfigItem);
                }
                if (drResult != DialogResult.Yes)
                {
                    return;
                }

                layouts = ActApp.UILayoutDesignerManager.GetAvailableLayouts(LayoutType.Opportunity);
                for (a = 0; a < layouts.Length; a++)
                {
                    LayoutFileInfo lfi = layouts[a];
                    if (lfi.layoutName.StartsWith(GetResourceString(0)))
                    {
                        ActApp.UILayoutDesignerManager.SetCurrentLayout(lfi);
                        return;
                    }
                }
            }
        }

        #region CPlugin Member

        /// <summary>
        /// OnActLogon
        /// </summary>
        public void OnActLogon()
        {
            // Without an active licence, InitializeUI never runs, so no settings are loaded and no
            // handler is attached.
            if (MideTro.Lic.QLicenseManager.GetInstance.IsLicenseActivated())
            {
                InitializeUI();
            }
        }

        /// <summary>
        /// ActApp
        /// </summary>
        public ActApplication ActApp
        {
            get
            {
                return actApp;
            }
            set
            {
                actApp = value;
            }
        }

        /// <summary>
        /// Name also serves as the caption of OnSave's error box.
        /// </summary>
        public string Name
        {
            get { return "MideTro Layout Checker"; }
        }

        public string Description
        {
            get { return "Manage  ACT Layout"; }
        }

        public string Author
        {
            get { return "MideTro"; }
        }

        public string Version
        {
            get { return "1.0.0.0"; }
        }

        /// <summary>
        /// The same control instance whose boxes InitializeUI sets and OnSave reads.
        /// </summary>
        public UserControl ConfigurationInterface
        {
            get { return ucLayout; }
        }

        private string GetConfigurationFilePath()
        {
            string strPath = ActApp.ActFramework.SupplementalFileManager.Workgroup.GetTypePath(SupplementalType.CommonData, true);
            // Adds a trailing backslash so the settings file name can follow the folder. An empty
            // path makes Substring throw ArgumentOutOfRangeException.
            if (!strPath.Substring(strPath.Length - 1, 1).Equals("\\"))
            {
                strPath = strPath + "\\";
            }
            return strPath + ConfigurationStore.FileName;
        }


        /// <summary>
        /// Nothing is released here, and the view-change handler stays attached.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Returns true once the settings file is written; on any exception it shows the message
        /// and returns false.
        /// </summary>
        public bool OnSave()
        {
            try
            {
                ConfigurationStore csFile = new ConfigurationStore(GetConfigurationFilePath());

                // Without a logon that loaded the settings, the page's boxes make a new item.
                if (ciConfigItem == null)
                    ciConfigItem = new ConfigurationItem();

                // All four flags are overwritten from the boxes. The boxes are set only in
                // InitializeUI, so a never-ask choice made in the dialog afterward is replaced
                // here by the box's current state.
                ciConfigItem.DontAskForLayoutChangeContact = !ucLayout.ckbContact.Checked;
                ciConfigItem.DontAskForLayoutChangeGroup = !ucLayout.ckbGroup.Checked;
                ciConfigItem.DontAskForLayoutChangeCompany = !ucLayout.ckbCompany.Checked;
                ciConfigItem.DontAskForLayoutChangeOpportunity = !ucLayout.ckbOpportunity.Checked;

                csFile.Save(ciConfigItem);

                return true;
            }
            catch (Exception exp)
            {
                MessageBox.Show("Failed to save configuration: " + exp.Message, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Prompts, captions, the layout-name prefix and two of the view-name keys all come through
        /// this lookup by numeric id.
        /// </summary>
        private static string GetResourceString(int id)
        {
            return ResourceLookup.jq(id);
        }

    }
}
