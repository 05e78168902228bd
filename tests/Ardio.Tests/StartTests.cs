/*
 * Drives the application end to end through its Main entry point and its settings loader. It
 * checks the first-start welcome and the channel list, that the window's bounds survive a quit and
 * restart, and that a corrupt settings file falls back to defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Ardio.Tests.Harness;

namespace Ardio.Tests
{
    public class StartTests
    {
        static bool Loaded(Form form)
        {
            // A form counts as loaded only once it is the main window and its channel list has at
            // least one item, so the callbacks below never act on an empty list.
            return form is frmArdio && Get<ListBox>(form, "lstChannels").Items.Count > 0;
        }

        /// <summary>
        /// Two starts through the program's Main: the first welcomes, lists the channels and is
        /// moved and quit from the menu; the second opens where the first was left, unwelcomed.
        /// </summary>
        [Fact]
        public void StartWelcomesOnceAndQuitKeepsTheWindowPlace()
        {
            FreshPrefs(firstStart: true);
            var welcome = Press("OK");
            int channels = 0;
            WhenOpen(Loaded, f =>
            {
                channels = Get<ListBox>(f, "lstChannels").Items.Count;
                // The second start expects exactly this rectangle back.
                f.SetBounds(40, 30, 420, 560);
                Call(f, "menuAvslutt_Click", f, EventArgs.Empty);
            });
            Call(ProgramType("Ardio.Program"), "Main");
            Assert.Contains("Velkommen til Ardio", welcome);
            Assert.Equal(37, channels);

            var welcomeAgain = Press("OK");
            var bounds = System.Drawing.Rectangle.Empty;
            WhenOpen(Loaded, f =>
            {
                bounds = f.Bounds;
                f.Close();
            });
            Call(ProgramType("Ardio.Program"), "Main");
            Assert.Equal(new System.Drawing.Rectangle(40, 30, 420, 560), bounds);
            // An empty capture shows no welcome appeared once the first start had run.
            Assert.Empty(welcomeAgain);
        }

        [Fact]
        public void UnreadablePrefsGiveTheDefaults()
        {
            FreshPrefs();
            string file = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "Ardio", "settings.json");
            // Truncated JSON makes the file unparseable, so LoadSettings has to fall back to the
            // defaults asserted below.
            File.WriteAllText(file, "{ not json");
            Settings.LoadSettings();
            Assert.True(Settings.prefsObject.PREF_FIRSTSTART);
            Assert.Equal(-10, Settings.prefsObject.PREF_WINDOWTOP);
            Assert.Empty(Settings.prefsObject.PREF_FAVORITES);
        }
    }
}
