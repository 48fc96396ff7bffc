// Stand-in for the Act! main window and its UI services (Act.UI.*, the navigation bar), which
// belong to the host program and cannot be had here. ActApplication is a Form with the members
// MideTro calls: its command bars are shown as its menus, its logo is a PictureBox named
// q7Picture one level down, and its navigation bar has a Home group. What the host itself does
// (log on and off, change view or contact, open its History and Activity windows) is a plain method.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Users;
using Act.Shared.Windows.Forms.Navigation;
using Act.UI.Core;
using Act.UI.Designer.Layout;
using Act.UI.LayoutDesigner;

namespace Act.UI
{
    public delegate void CommandHandler(string command);

    public enum RegisterType { Default, Normal }

    public interface IPlugin
    {
        void OnLoad(ActApplication application);

        void OnUnLoad();
    }

    public class ApplicationState
    {
        public Contact CurrentContact { get; internal set; }
        public ContactList CurrentContactList { get; set; }
    }

    public class ActApplication : Form
    {
        private readonly Dictionary<string, CommandHandler> commands = new Dictionary<string, CommandHandler>(StringComparer.OrdinalIgnoreCase);
        private readonly MenuStrip menu = new MenuStrip();

        public ActApplication(ActFramework framework)
        {
            Instance = this;
            ActFramework = framework;
            Explorer = new Explorer(RefreshMenus);
            foreach (string name in new[] { "cmdFile", "cmdTools", "cmdHelp" })
            {
                Explorer.CommandBarCollection["cmdMenuBarShortcuts"].ControlCollection.Add(new CommandBarButton(name.Substring(3), "", null, name, null, null));
            }

            Text = "Act!";
            Size = new Size(900, 600);
            LayoutPanel = new Panel { Name = "LAYOUT", Dock = DockStyle.Fill };
            var logo = new PictureBox { Name = "q7Picture", Size = new Size(120, 40), Image = new Bitmap(120, 40) };
            using (Graphics g = Graphics.FromImage(logo.Image))
            {
                g.Clear(Color.SteelBlue);
            }
            var header = new Panel { Name = "HEADER", Dock = DockStyle.Top, Height = 44 };
            header.Controls.Add(logo);
            var navBar = new NavBar { Name = "NAVIGATIONBAR", Dock = DockStyle.Left, Width = 140 };
            navBar.Groups.Add(new NavBarGroup { Name = "Home", Text = "Home" });
            Controls.Add(LayoutPanel);
            Controls.Add(navBar);
            Controls.Add(header);
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        public static ActApplication Instance { get; private set; }

        public ActFramework ActFramework { get; }
        public Explorer Explorer { get; }
        public ApplicationState ApplicationState { get; } = new ApplicationState();
        public UILayoutDesignerManager UILayoutDesignerManager { get; } = new UILayoutDesignerManager();
        public string CurrentViewName { get; private set; } = "";
        public string PADFileToOpen { get; set; } = "";

        /// <summary>Where Act! lays out a view's fields and custom controls.</summary>
        public Panel LayoutPanel { get; }

        public event EventHandler AfterLogon;
        public event EventHandler BeforeLogoff;
        public event EventHandler CurrentViewChanged;
        public event EventHandler CurrentContactChanged;

        public bool RegisterCommand(string command, CommandHandler handler, RegisterType registerType)
        {
            commands[command] = handler;
            return true;
        }

        public void RevokeCommand(string command) => commands.Remove(command);

        /// <summary>Runs the command's handler; an unknown command does nothing.</summary>
        public void ExecuteCommand(string command)
        {
            if (commands.TryGetValue(command, out CommandHandler handler))
            {
                handler(command);
            }
        }

        /// <summary>The host logs the user on, then shows the user's own contact.</summary>
        public void LogOn(User user)
        {
            ActFramework.CurrentUser = user;
            ApplicationState.CurrentContactList = ActFramework.Contacts.GetContacts();
            AfterLogon?.Invoke(this, EventArgs.Empty);
            SetCurrentContact(user.Contact);
        }

        public void LogOff()
        {
            BeforeLogoff?.Invoke(this, EventArgs.Empty);
            ActFramework.CurrentUser = null;
        }

        public void ShowView(string viewName)
        {
            CurrentViewName = viewName;
            CurrentViewChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetCurrentContact(Contact contact)
        {
            ApplicationState.CurrentContact = contact;
            CurrentContactChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Opens the host's History window: a plain form with its title and a text box.</summary>
        public Form OpenHistoryWindow() => OpenWindow("History");

        public Form OpenActivityWindow() => OpenWindow("Activity");

        private Form OpenWindow(string title)
        {
            var window = new Form { Text = title, Size = new Size(500, 300) };
            window.Controls.Add(new TextBox { Name = "txtRegarding", Multiline = true, Location = new Point(12, 30), Size = new Size(460, 220) });
            window.Show(this);
            return window;
        }

        private void RefreshMenus()
        {
            menu.Items.Clear();
            foreach (CommandBar bar in Explorer.CommandBarCollection)
            {
                menu.Items.AddRange(bar.ControlCollection.Select(MenuItem).ToArray());
            }
        }

        private ToolStripMenuItem MenuItem(CommandBarControl control)
        {
            var item = new ToolStripMenuItem(control.Text) { Name = control.Name, Image = control.Icon?.ToBitmap() ?? control.Image };
            foreach (CommandBarControl sub in control.SubItems)
            {
                if (sub.HasSeparator && item.DropDownItems.Count > 0)
                {
                    item.DropDownItems.Add(new ToolStripSeparator());
                }
                item.DropDownItems.Add(MenuItem(sub));
            }
            if (control.SubItems.Count == 0)
            {
                item.Click += (sender, e) => ExecuteCommand(control.Name);
            }
            return item;
        }
    }
}

namespace Act.UI.Core
{
    public class Explorer
    {
        internal Explorer(Action changed)
        {
            CommandBarCollection = new CommandBars(changed);
        }

        public CommandBars CommandBarCollection { get; }
    }

    /// <summary>The command bars by name; a bar is made when first asked for.</summary>
    public class CommandBars : IEnumerable<CommandBar>
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();
        private readonly Action changed;

        internal CommandBars(Action changed)
        {
            this.changed = changed;
        }

        public CommandBar this[string name]
        {
            get
            {
                CommandBar bar = bars.FirstOrDefault(b => b.Name == name);
                if (bar == null)
                {
                    bars.Add(bar = new CommandBar(name, changed));
                }
                return bar;
            }
        }

        public IEnumerator<CommandBar> GetEnumerator() => bars.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CommandBar
    {
        internal CommandBar(string name, Action changed)
        {
            Name = name;
            ControlCollection = new CommandBarControls(changed);
        }

        public string Name { get; }
        public CommandBarControls ControlCollection { get; }
    }

    /// <summary>A bar's top-level controls. Look-ups by name also search the sub-items.</summary>
    public class CommandBarControls : IEnumerable<CommandBarControl>
    {
        private readonly List<CommandBarControl> controls = new List<CommandBarControl>();
        internal readonly Action Changed;

        internal CommandBarControls(Action changed)
        {
            Changed = changed;
        }

        public CommandBarControl this[string name] => Find(name);

        public int Add(CommandBarControl control)
        {
            control.Parent = this;
            controls.Add(control);
            Changed();
            return controls.Count - 1;
        }

        public void Remove(CommandBarControl control)
        {
            controls.Remove(control);
            Changed();
        }

        public CommandBarControl Find(string name) => Find(controls, name);

        private static CommandBarControl Find(IEnumerable<CommandBarControl> controls, string name)
        {
            foreach (CommandBarControl control in controls)
            {
                CommandBarControl found = control.Name == name ? control : Find(control.SubItems, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public IEnumerator<CommandBarControl> GetEnumerator() => controls.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CommandBarControl
    {
        public enum ItemDisplayStyle { Text, Image, ImageAndText }

        internal readonly List<CommandBarControl> SubItems = new List<CommandBarControl>();

        public string Name { get; protected set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public Image Image { get; set; }
        public Icon Icon { get; set; }
        public bool HasSeparator { get; set; }
        public ItemDisplayStyle DisplayStyle { get; set; }
        public CommandBarControls Parent { get; set; }

        /// <summary>The item's sub-items, in menu order (the stand-in's own look-up).</summary>
        public IList<CommandBarControl> Items => SubItems.AsReadOnly();

        public void AddSubItem(CommandBarControl item) => AddSubItem(item, SubItems.Count);

        /// <summary>An index past the end puts the item last.</summary>
        public void AddSubItem(CommandBarControl item, int index)
        {
            item.Parent = Parent;
            SubItems.Insert(Math.Min(index, SubItems.Count), item);
            Parent?.Changed();
        }

        public void RemoveSubItem(CommandBarControl item)
        {
            SubItems.Remove(item);
            Parent?.Changed();
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public CommandBarButton(string text, string toolTip, EventHandler click, string name, Image image, Image largeImage)
        {
            Text = text;
            ToolTip = toolTip;
            Name = name;
            Image = image;
        }
    }
}

namespace Act.UI.Designer.Layout
{
    public enum LayoutType { Contact, Company, Group, Opportunity }

    public class LayoutFileInfo
    {
        public readonly string layoutName;
        public readonly LayoutType layoutType;

        public LayoutFileInfo(string layoutName, LayoutType layoutType)
        {
            this.layoutName = layoutName;
            this.layoutType = layoutType;
        }
    }
}

namespace Act.UI.LayoutDesigner
{
    /// <summary>The layouts of each view type; a type's current layout is its first until one is set.</summary>
    public class UILayoutDesignerManager
    {
        private readonly List<LayoutFileInfo> layouts = new List<LayoutFileInfo>();
        private readonly Dictionary<LayoutType, LayoutFileInfo> current = new Dictionary<LayoutType, LayoutFileInfo>();

        /// <summary>Adds a layout (the stand-in's own setup).</summary>
        public LayoutFileInfo AddLayout(LayoutType type, string name)
        {
            var layout = new LayoutFileInfo(name, type);
            layouts.Add(layout);
            return layout;
        }

        public LayoutFileInfo[] GetAvailableLayouts(LayoutType type) => layouts.Where(l => l.layoutType == type).ToArray();

        public LayoutFileInfo GetCurrentLayout(LayoutType type) => current.TryGetValue(type, out var layout) ? layout : GetAvailableLayouts(type).FirstOrDefault();

        public void SetCurrentLayout(LayoutFileInfo layout) => current[layout.layoutType] = layout;
    }
}

namespace Act.Shared.Windows.Forms.Navigation
{
    /// <summary>The navigation bar; its groups are its child controls, found by name.</summary>
    public class NavBar : FlowLayoutPanel
    {
        public NavBar()
        {
            FlowDirection = FlowDirection.TopDown;
        }

        public ControlCollection Groups => Controls;
    }

    public class NavBarGroup : Button
    {
        public NavBarGroup()
        {
            Width = 130;
        }
    }
}
