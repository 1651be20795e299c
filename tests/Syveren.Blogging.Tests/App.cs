using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Syveren.Blogging.Tests
{
    /// <summary>
    /// Starts the program as Program.Main does, on settings in a temp ApplicationData folder, and
    /// reaches the forms' controls and menu items by their field names.
    /// </summary>
    static class App
    {
        public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "diarist-tests-" + Guid.NewGuid().ToString("N"));

        static App()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        }

        public static string SettingsFolder
        {
            get { return Path.Combine(ConfigHome, "Diarist2"); }
        }

        /// <summary>
        /// Saves the weblogs with the program's own settings code, selecting the one given, then
        /// starts the main window on what it reads back.
        /// </summary>
        public static MainForm Start(Weblog selected, params Weblog[] weblogs)
        {
            BlogManager manager = BlogManager.Instance;
            manager.Weblogs = new List<Weblog>(weblogs);
            manager.SavedConfig = new Config();
            Weblog.Current = selected;
            manager.SaveSettings();
            manager.Weblogs = new List<Weblog>();
            Weblog.Current = null;
            BlogClient.Current = null;
            manager.LoadSettings();
            MainForm form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// The weblogs as Weblogs.xml now holds them.
        /// </summary>
        public static List<Weblog> SavedWeblogs()
        {
            using (FileStream file = File.OpenRead(Path.Combine(SettingsFolder, "Weblogs.xml")))
            {
                return (List<Weblog>)new XmlSerializer(typeof(List<Weblog>)).Deserialize(file);
            }
        }

        public static Weblog NewWeblog(string name, BlogTool tool, string url)
        {
            Weblog weblog = new Weblog();
            weblog.Name = name;
            weblog.Id = name + "-id";
            weblog.BlogTool = tool;
            weblog.UserName = "jane";
            weblog.Password = "secret";
            weblog.Url = url;
            weblog.BlogUrl = "http://127.0.0.1:9/" + name;
            return weblog;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void Click(object owner, string menuItem)
        {
            Get<MenuItem>(owner, menuItem).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs the action on the next form that opens (a dialog or a message box), from a timer
        /// on the thread whose modal loop shows it.
        /// </summary>
        public static void WhenShown(Action<Form> action)
        {
            HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => !known.Contains(f) && f.Visible);
                if (form != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Clicks the menu item and gives the message box it shows this answer; returns the box's
        /// text.
        /// </summary>
        public static string Answer(object owner, string menuItem, DialogResult answer)
        {
            string text = null;
            WhenShown(box =>
            {
                text = MessageText(box);
                box.DialogResult = answer;
            });
            Click(owner, menuItem);
            return text;
        }

        public static string MessageText(Form messageBox)
        {
            return (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(messageBox);
        }
    }
}
