using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework;
using Act.UI;
using MideTro.Example;
using MideTro.Lic;

namespace MideTro.Tests
{
    /// <summary>
    /// A fresh stand-in Act! window over the example's demo database, in a workgroup folder of its
    /// own. Disposing it turns the licence off again.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        public TestHost()
        {
            Folder = Path.Combine(Path.GetTempPath(), "MideTroTests", Guid.NewGuid().ToString("N"));
            Demo = new DemoDatabase(Folder);
            App = new ActApplication(Demo.Framework);
        }

        public string Folder { get; }
        public DemoDatabase Demo { get; }
        public ActApplication App { get; }
        public ActFramework Framework => Demo.Framework;

        public void LogOn() => App.LogOn(Demo.Administrator);

        /// <summary>Logs on a user who is not an administrator, with Bea Baker's contact.</summary>
        public void LogOnStandardUser() => App.LogOn(Framework.Users.AddUser("bea", Framework.Roles.Role_Standard, Framework.Contacts.GetContacts()[1]));

        public void Dispose()
        {
            Licence.Set(false);
            foreach (Form window in App.OwnedForms)
            {
                window.Dispose();
            }
            App.Dispose();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    public static class Licence
    {
        /// <summary>Sets the licence manager's private activation state; only tests do this.</summary>
        public static void Set(bool activated) =>
            typeof(QLicenseManager).GetField("activated", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(QLicenseManager.GetInstance, activated);
    }

    public static class Private
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string method, params object[] args) =>
            Type(target).GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length)
                .Invoke(target is Type ? null : target, args);

        public static T Get<T>(object target, string field) => (T)Type(target).GetField(field, Any).GetValue(target is Type ? null : target);

        public static void Set(object target, string field, object value) => Type(target).GetField(field, Any).SetValue(target is Type ? null : target, value);

        private static Type Type(object target) => target as Type ?? target.GetType();
    }

    /// <summary>Answers the modal dialogs that open while an action runs.</summary>
    public static class Dialogs
    {
        /// <summary>
        /// Runs the action and clicks, in each modal dialog that opens, the next of the given
        /// buttons. Returns each answered dialog's title and message.
        /// </summary>
        public static List<string> Answer(Action action, params string[] buttons)
        {
            var answers = new Queue<string>(buttons);
            var seen = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    Button button = answers.Count == 0 ? null : Find<Button>(form).FirstOrDefault(b => b.Text.Replace("&", "") == answers.Peek());
                    if (button != null)
                    {
                        answers.Dequeue();
                        seen.Add(form.Text + ": " + Message(form));
                        button.PerformClick();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return seen;
        }

        public static IEnumerable<T> Find<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(Find<T>(c)));

        /// <summary>A message box's text, which Mono keeps in a private field.</summary>
        private static string Message(Form form) =>
            form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string ?? "";
    }
}
