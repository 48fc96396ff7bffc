/*
 * Hooks a plugin into the host application's lifetime. OnLoad stores the application and
 * subscribes to logon and logoff. The logon handler then builds a command-bar menu, checks the
 * license, loads child plugins and hands each one the application. Menu items are nested by name:
 * a parent is found from the part of the name before the last separator, and each item is
 * registered as a command before it is attached. The static fields actApp and pluginServices are
 * shared by the handlers and by the setup and customize forms, so OnLoad must run before any menu
 * or logon code. Most framework calls go through small static helpers that take object arguments
 * and cast them to the expected type.
 */
using Act.Framework.Roles;
using Act.UI;
using Act.UI.Core;
using d;
using MideTro.Host.Structures;
using MideTro.Lic;
using MideTro.Plugin;
using System;
using System.Collections;
using System.Windows.Forms;
namespace MideTro.Host
{
    /// <summary>
    /// Entry point the host loads through IPlugin. Its state lives only in static fields, and
    /// OnUnLoad does nothing.
    /// </summary>
    public class MainClass : Act.UI.IPlugin
    {
        /// <summary>
        /// Set in OnLoad and read by every menu, command and role helper. Before it is set, those
        /// helpers throw NullReferenceException when they reach a member of the application.
        /// </summary>
        private static ActApplication actApp;
        /// <summary>
        /// Shared with the setup and customize forms. If construction in OnAfterLogon throws, it
        /// stays null or keeps the value from an earlier logon.
        /// </summary>
        internal static PluginServices pluginServices;
        /// <summary>
        /// Holds the leading number of the host's product version: "12.3.4" gives 12. It stays at
        /// its default of 0 when the version cannot be read or parsed.
        /// </summary>
        internal static int majorVersion;

        /// <summary>
        /// Called by the host first. It only stores the application and wires the logon and logoff
        /// handlers, so all menu work waits until a user logs on.
        /// </summary>
        public void OnLoad(ActApplication application)
        {
            actApp = application;
            SubscribeAfterLogon(actApp, new EventHandler(OnAfterLogon));
            SubscribeBeforeLogoff(actApp, new EventHandler(OnBeforeLogoff));
        }

        /// <summary>
        /// Builds the menu after logon. The About item in the finally block is added on every path.
        /// That includes the early returns when the license check fails or throws, and any
        /// exception caught by the outer catch.
        /// </summary>
        private void OnAfterLogon(object sender, EventArgs e)
        {
            try
            {
                // Creates the top-level button first, because every later item is attached beneath
                // a parent that is looked up by name in the same command bar.
                AddMenu((string)GetAppTitle(), "", (string)GetMenuRoot(), null, null);
                try
                {
                    var licenseManager = GetLicenseManager();
                    InitializeLicense(licenseManager);
                    // If the license is inactive, or initialising it throws, the control named by
                    // GetFallbackMenuName is removed and setup stops. No further items or plugins
                    // are set up after that.
                    if (!IsLicenseActivated2(licenseManager))
                    {
                        RemoveMenu((string)GetFallbackMenuName());
                        return;
                    }
                }
                catch
                {
                    RemoveMenu((string)GetFallbackMenuName());
                    return;
                }
                // Item names are paths: the menu root concatenated with a resource suffix.
                // GetParentPath later cuts the name back to locate its parent control.
                AddMenuItem((string)ConcatStrings(GetMenuRoot(), GetResource(1234)), (string)GetResource(1250), null, false, new CommandHandler(OnRootMenuCommand), false);
                AddMenuItem((string)GetFallbackMenuName(), (string)GetSubMenuName(), null, true, new CommandHandler(ShowCustomize), false);
                try
                {
                    // A failure to check or create the data directory under the application base
                    // directory is ignored, and setup continues.
                    var dataPath = (string)ConcatStrings(GetBaseDirectory(GetAppDomain()), GetResource(1264));
                    if (!DirectoryExists(dataPath))
                    {
                        CreateDirectory(dataPath);
                    }
                }
                catch
                {
                }
                try
                {
                    // Splits the version string on dots and parses only the first part. A null
                    // version or non-numeric text throws; the exception is swallowed and
                    // majorVersion is left unchanged.
                    var versionParts = (string[])SplitString(GetProductVersion(actApp), new char[] { '.' });
                    if (!IsNullOrEmptyString(versionParts[0]))
                    {
                        majorVersion = ParseInt(versionParts[0]);
                    }
                }
                catch
                {
                }
                try
                {
                    // If the constructor throws, pluginServices keeps its previous value. On a
                    // first logon that value is null, so the foreach below throws
                    // NullReferenceException. The outer catch absorbs it, and the view-changed
                    // subscription is skipped.
                    pluginServices = new PluginServices(actApp);
                    FindPlugins(pluginServices);
                }
                catch
                {
                }
                // The setup item is offered only to users whose role ID matches the administrator
                // role.
                if (IsAdministrator())
                {
                    AddMenuItem((string)ConcatStrings(GetMenuRoot(), GetResource(1306)), (string)GetResource(1322), null, false, new CommandHandler(ShowSetup), true);
                }
                // Each plugin receives the application before OnActLogon is called. A failure in
                // one plugin is swallowed, so the remaining plugins still start.
                foreach (AvailablePlugin pluginObject in (CollectionBase)GetAvailablePlugins(pluginServices))
                {
                    try
                    {
                        SetActApp(GetPluginInstance(pluginObject), actApp);
                        CallOnActLogon(GetPluginInstance(pluginObject));
                    }
                    catch
                    {
                    }
                }
                // Reached only when nothing outside the inner try blocks has thrown. Each logon
                // that gets this far adds the handler again.
                SubscribeCurrentViewChanged(actApp, new EventHandler(OnCurrentViewChanged));
            }
            catch
            {
                return;
            }
            finally
            {
                // Runs even after the early returns, so the About item appears whether or not the
                // license is valid.
                AddMenuItem((string)ConcatStrings(GetMenuRoot(), GetResource(1358)), (string)GetResource(1374), null, true, new CommandHandler(ShowAbout), false);
            }
        }

        private void ShowAbout(string command)
        {
            ShowForm(new AboutForm());
        }

        /// <summary>
        /// Registered as the handler for the root item, but does nothing when invoked.
        /// </summary>
        private void OnRootMenuCommand(string command)
        {
        }

        /// <summary>
        /// Compares role GUIDs rather than role objects. It returns true only when the current
        /// user's role ID equals the framework's administrator role ID. A null framework, user or
        /// role makes the chain throw NullReferenceException instead of returning false.
        /// </summary>
        public bool IsAdministrator()
        {
            if (!GuidEquals(GetRoleId(GetUserRole(GetCurrentUser(GetActFramework(actApp)))), GetRoleId(((RoleManager)GetRoles(GetActFramework(actApp))).Role_Administrator)))
            {
                return false;
            }
            return true;
        }

        private void OnCurrentViewChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The form receives the shared pluginServices before it is shown modally.
        /// </summary>
        private void ShowSetup(string command)
        {
            SetupForm setupForm = new SetupForm();
            SetPluginServices(setupForm, pluginServices);
            ShowForm(setupForm);
        }

        /// <summary>
        /// Removes only the top-level root control. Sub-items and their registered commands are not
        /// revoked here.
        /// </summary>
        private void OnBeforeLogoff(object sender, EventArgs e)
        {
            RemoveMenu((string)GetMenuRoot());
        }

        /// <summary>
        /// Looks the control up by name in the command bar named by resource 1410, then removes it
        /// from that same collection. Any failure, such as a missing bar or name, is ignored.
        /// </summary>
        private void RemoveMenu(string name)
        {
            try
            {
                var control = (CommandBarControl)FindControl(GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))), name);
                RemoveControl(GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))), control);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a top-level button. Parent is set to the bar's control collection before the button
        /// is added to that same collection.
        /// </summary>
        private void AddMenu(string text, string toolTip, string name, System.Drawing.Image image, System.Drawing.Image largeImage)
        {
            CommandBarButton button;
            button = new CommandBarButton(text, toolTip, null, name, image, largeImage);
            SetParentControls(button, GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))));
            AddControl(GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))), button);
        }

        /// <summary>
        /// Adds a named sub-item under its parent. An existing item with the same name is revoked
        /// and removed first, so running this on every logon does not duplicate commands or
        /// buttons. Any exception, including one from a name without a separator, leaves the item
        /// missing without notice.
        /// </summary>
        private void AddMenuItem(string name, string caption, System.Drawing.Icon icon, bool hasSeparator, CommandHandler handler, bool insertAtEnd = false)
        {
            CommandBarControl parent;
            CommandBarButton button;
            try
            {
                if (MenuItemExists(name))
                {
                    RemoveMenuItem(name);
                }
                parent = (CommandBarControl)GetControl(GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))), GetParentPath(name));
                button = new CommandBarButton(caption, caption, null, name, null, null);
                SetDisplayStyle(button, CommandBarControl.ItemDisplayStyle.ImageAndText);
                if (icon != null)
                {
                    SetIcon(button, icon);
                }
                SetHasSeparator(button, hasSeparator);
                // Registers the command under the item name, so selecting the button dispatches to
                // the given handler.
                RegisterCommand(actApp, name, new CommandHandler(handler), default(RegisterType));
                // Items with insertAtEnd are placed at a fixed index of 999; all others use the
                // plain AddSubItem overload.
                if (!insertAtEnd)
                {
                    AddSubItem(parent, button);
                }
                else
                {
                    AddSubItemAt(parent, button, 999);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Treats a null result from the controls indexer as meaning the item is absent.
        /// </summary>
        private bool MenuItemExists(string name)
        {
            return GetControl(GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))), name) != null;
        }

        /// <summary>
        /// Returns everything before the last separator. With separator S, "RootSMenuSItem" gives
        /// "RootSMenu". When the separator is absent, LastIndexOf yields -1 and Substring(0, -1)
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetParentPath(string name)
        {
            return (string)GetSubstring(name, 0, GetLastIndexOf(name, GetResource(1444)));
        }

        /// <summary>
        /// Revokes the command before detaching the button, so the name is free when AddMenuItem
        /// registers it again.
        /// </summary>
        private void RemoveMenuItem(string name)
        {
            CommandBarControl control;
            RevokeCommand(actApp, name);
            control = (CommandBarControl)GetControl(GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))), name);
            RemoveSubItem(GetControl(GetControlCollection(GetCommandBar(GetCommandBarCollection(GetExplorer(actApp)), GetResource(1410))), GetParentPath(name)), control);
        }

        public void OnUnLoad()
        {
        }

        /// <summary>
        /// Passes pluginServices by ref, so the customize form can replace the shared instance that
        /// the setup form later receives.
        /// </summary>
        private void ShowCustomize(string command)
        {
            ShowForm(new frmCustomize(ref pluginServices));
        }

        /// <summary>
        /// Each remaining helper wraps one framework or library call. It takes object parameters
        /// and casts them back, so a wrong argument type throws InvalidCastException at run time.
        /// </summary>
        internal static void SubscribeAfterLogon(object application, object handler)
        {
            ((ActApplication)application).AfterLogon += (EventHandler)handler;
        }

        internal static void SubscribeBeforeLogoff(object application, object handler)
        {
            ((ActApplication)application).BeforeLogoff += (EventHandler)handler;
        }

        internal static object GetAppTitle()
        {
            return MideTro.Resources.Strings.GetLabel();
        }

        internal static object GetMenuRoot()
        {
            return MideTro.Resources.Strings.GetDescription();
        }

        internal static object GetLicenseManager()
        {
            return QLicenseManager.GetInstance;
        }

        internal static void InitializeLicense(object licenseManager)
        {
            ((QLicenseManager)licenseManager).Initialize();
        }

        internal static bool IsLicenseActivated2(object licenseManager)
        {
            return ((QLicenseManager)licenseManager).IsLicenseActivated();
        }

        internal static object GetFallbackMenuName()
        {
            return MideTro.Resources.Strings.GetCopyright();
        }

        /// <summary>
        /// Every command-bar name, item suffix and separator used above comes from this numeric
        /// resource lookup.
        /// </summary>
        internal static object GetResource(int id)
        {
            return ResourceStrings.rm(id);
        }

        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static object GetSubMenuName()
        {
            return MideTro.Resources.Strings.GetProduct();
        }

        internal static object GetAppDomain()
        {
            return AppDomain.CurrentDomain;
        }

        internal static object GetBaseDirectory(object domain)
        {
            return ((AppDomain)domain).BaseDirectory;
        }

        internal static bool DirectoryExists(object path)
        {
            return System.IO.Directory.Exists((string)path);
        }

        internal static object CreateDirectory(object path)
        {
            return System.IO.Directory.CreateDirectory((string)path);
        }

        /// <summary>
        /// Casts the argument to a Windows Forms Control to read ProductVersion. OnAfterLogon
        /// passes actApp here, and a failed cast is caught there.
        /// </summary>
        internal static object GetProductVersion(object control)
        {
            return ((System.Windows.Forms.Control)control).ProductVersion;
        }

        internal static object SplitString(object text, object separators)
        {
            return ((string)text).Split((char[])separators);
        }

        internal static bool IsNullOrEmptyString(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// int.Parse throws FormatException on non-digits and OverflowException outside the int
        /// range. The caller relies on its own catch to handle both.
        /// </summary>
        internal static int ParseInt(object text)
        {
            return int.Parse((string)text);
        }

        internal static void FindPlugins(object services)
        {
            ((PluginServices)services).FindPlugins();
        }

        internal static object GetAvailablePlugins(object services)
        {
            return ((PluginServices)services).AvailablePlugins;
        }

        internal static object GetPluginInstance(object plugin)
        {
            return ((AvailablePlugin)plugin).Instance;
        }

        internal static void SetActApp(object plugin, object application)
        {
            ((CPlugin)plugin).ActApp = (ActApplication)application;
        }

        internal static void CallOnActLogon(object plugin)
        {
            ((CPlugin)plugin).OnActLogon();
        }

        internal static void SubscribeCurrentViewChanged(object application, object handler)
        {
            ((ActApplication)application).CurrentViewChanged += (EventHandler)handler;
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, so each menu handler returns only after its
        /// form is dismissed.
        /// </summary>
        internal static DialogResult ShowForm(object form)
        {
            return ((System.Windows.Forms.Form)form).ShowDialog();
        }

        internal static object GetActFramework(object application)
        {
            return ((ActApplication)application).ActFramework;
        }

        internal static object GetCurrentUser(object framework)
        {
            return ((Act.Framework.ActFramework)framework).CurrentUser;
        }

        internal static object GetUserRole(object user)
        {
            return ((Act.Framework.Users.User)user).Role;
        }

        internal static Guid GetRoleId(object role)
        {
            return ((Role)role).RoleID;
        }

        internal static object GetRoles(object framework)
        {
            return ((Act.Framework.ActFramework)framework).Roles;
        }

        internal static bool GuidEquals(Guid first, Guid second)
        {
            return first == second;
        }

        internal static void SetPluginServices(object form, object services)
        {
            ((SetupForm)form).Services = (PluginServices)services;
        }

        internal static object GetExplorer(object application)
        {
            return ((ActApplication)application).Explorer;
        }

        internal static object GetCommandBarCollection(object explorer)
        {
            return ((Explorer)explorer).CommandBarCollection;
        }

        /// <summary>
        /// Looks the command bar up by name through the CommandBars indexer. Every menu operation
        /// in this class passes resource 1410 here.
        /// </summary>
        internal static object GetCommandBar(object commandBars, object name)
        {
            return ((CommandBars)commandBars)[(string)name];
        }

        internal static object GetControlCollection(object commandBar)
        {
            return ((CommandBar)commandBar).ControlCollection;
        }

        internal static object FindControl(object controls, object name)
        {
            return ((CommandBarControls)controls).Find((string)name);
        }

        internal static void RemoveControl(object controls, object control)
        {
            ((CommandBarControls)controls).Remove((CommandBarControl)control);
        }

        internal static void SetParentControls(object control, object controls)
        {
            ((CommandBarControl)control).Parent = (CommandBarControls)controls;
        }

        internal static int AddControl(object controls, object control)
        {
            return ((CommandBarControls)controls).Add((CommandBarControl)control);
        }

        internal static object GetControl(object controls, object name)
        {
            return ((CommandBarControls)controls)[(string)name];
        }

        internal static void SetDisplayStyle(object control, CommandBarControl.ItemDisplayStyle style)
        {
            ((CommandBarControl)control).DisplayStyle = style;
        }

        internal static void SetIcon(object control, object icon)
        {
            ((CommandBarControl)control).Icon = (System.Drawing.Icon)icon;
        }

        internal static void SetHasSeparator(object control, bool hasSeparator)
        {
            ((CommandBarControl)control).HasSeparator = hasSeparator;
        }

        internal static bool RegisterCommand(object application, object name, object handler, RegisterType registerType)
        {
            return ((ActApplication)application).RegisterCommand((string)name, (CommandHandler)handler, registerType);
        }

        internal static void AddSubItem(object parent, object item)
        {
            ((CommandBarControl)parent).AddSubItem((CommandBarControl)item);
        }

        /// <summary>
        /// Passes the index straight to the AddSubItem overload. How an index beyond the current
        /// count is handled is up to CommandBarControl.
        /// </summary>
        internal static void AddSubItemAt(object parent, object item, int index)
        {
            ((CommandBarControl)parent).AddSubItem((CommandBarControl)item, index);
        }

        internal static int GetLastIndexOf(object text, object value)
        {
            return ((string)text).LastIndexOf((string)value);
        }

        /// <summary>
        /// GetParentPath calls this with startIndex 0 and the separator's position as the length,
        /// so the separator itself is excluded from the result.
        /// </summary>
        internal static object GetSubstring(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        internal static void RevokeCommand(object application, object name)
        {
            ((ActApplication)application).RevokeCommand((string)name);
        }

        /// <summary>
        /// Used by RemoveMenuItem, with the parent control looked up through GetParentPath.
        /// </summary>
        internal static void RemoveSubItem(object parent, object item)
        {
            ((CommandBarControl)parent).RemoveSubItem((CommandBarControl)item);
        }
    }
}
