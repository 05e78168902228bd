using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ardio.Tests
{
    /// <summary>
    /// What every test shares: prefs in a folder of their own, the stand-in server reached as a
    /// proxy, the browser stand-in first on PATH, and ways to work the windows.
    /// </summary>
    static class Harness
    {
        const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static RadioServer Server;
        static readonly int Port;
        static readonly string BrowserLog;
        static readonly List<System.Windows.Forms.Timer> watches = new List<System.Windows.Forms.Timer>();

        static Harness()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "xdg-open")))
                root = Path.GetDirectoryName(root);
            string temp = Path.Combine(Path.GetTempPath(), "ardio-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", temp);
            BrowserLog = Path.Combine(temp, "browser.log");
            Environment.SetEnvironmentVariable("XDG_OPEN_LOG", BrowserLog);
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            // An error inside the message loop fails the test instead of opening Mono's error dialog.
            Application.ThreadException += (sender, e) => System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.Exception).Throw();
            StartServer(0, "1.0.0");
            Port = Server.Port;
            // Every request of the program goes to the server, as with the README's http_proxy;
            // requests to 127.0.0.1 itself go straight.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Port, true);
        }

        /// <summary>
        /// Starts the stand-in server anew on its port, with the latest version given; null
        /// leaves it stopped.
        /// </summary>
        public static void RestartServer(string latestVersion)
        {
            Server.Stop();
            if (latestVersion != null)
                StartServer(Port, latestVersion);
        }

        static void StartServer(int port, string latestVersion)
        {
            Server = new RadioServer(port, latestVersion, "http://blog.radioapp.example/ardio/download", "Nye kanaler",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tracks"));
            Server.Start();
        }

        /// <summary>
        /// Prefs as after a start that has welcomed the user, so no dialog waits at Load.
        /// </summary>
        public static void FreshPrefs(bool firstStart = false)
        {
            File.Delete(Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "Ardio", "settings.json"));
            Settings.LoadSettings();
            Settings.prefsObject.PREF_FIRSTSTART = firstStart;
            Settings.SaveSettings();
            File.Delete(BrowserLog);
            StopWatching();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public static readonly string[] TrackTitles =
            Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tracks")).Select(Path.GetFileNameWithoutExtension).ToArray();

        public static string[] BrowsedUrls()
        {
            return File.Exists(BrowserLog) ? File.ReadAllLines(BrowserLog) : new string[0];
        }

        /// <summary>
        /// Opens the main window; a dialog at its start (which would wait for ever) fails the test.
        /// </summary>
        public static frmArdio OpenMainWindow()
        {
            var form = new frmArdio();
            var unexpected = new List<string>();
            WhenOpen(f => !(f is frmArdio), f =>
            {
                unexpected.Add(string.Join(" ", Controls(f).OfType<Label>().Select(l => l.Text)));
                f.Close();
            });
            form.Show();
            StopWatching();
            Assert.Empty(unexpected);
            return form;
        }

        public static frmArdio FreshMainWindow()
        {
            FreshPrefs();
            return OpenMainWindow();
        }

        /// <summary>
        /// A key pressed in the window's channel list.
        /// </summary>
        public static void Key(Form form, Keys key)
        {
            Call(form, "lstChannels_KeyDown", null, new KeyEventArgs(key));
        }

        public static void StopAndClose(frmArdio form)
        {
            Key(form, Keys.Space);
            form.Close();
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Members).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(method, Members).Invoke(target is Type ? null : target, args);
        }

        public static Type ProgramType(string name)
        {
            return typeof(frmArdio).Assembly.GetType(name);
        }

        /// <summary>
        /// Pumps the window messages until the condition holds; false after the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, double seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Once a window that matches opens, even inside a modal loop, acts on it.
        /// </summary>
        public static void WhenOpen(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form != null)
                {
                    timer.Stop();
                    act(form);
                }
            };
            timer.Start();
            watches.Add(timer);
        }

        static void StopWatching()
        {
            watches.ForEach(timer => timer.Stop());
            watches.Clear();
        }

        /// <summary>
        /// Presses the button of the dialog that shows it, once it opens; the texts of the dialog
        /// are collected.
        /// </summary>
        public static List<string> Press(string buttonText)
        {
            var texts = new List<string>();
            WhenOpen(f => Controls(f).Any(c => c is Button && c.Text == buttonText), f =>
            {
                texts.AddRange(Controls(f).OfType<Label>().Select(l => l.Text));
                Controls(f).OfType<Button>().First(b => b.Text == buttonText).PerformClick();
            });
            return texts;
        }

        static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }
    }
}
