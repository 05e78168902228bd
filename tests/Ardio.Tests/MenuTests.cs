/*
 * Tests the main window's menu commands: channel info with its song search, the About dialog's
 * links, alphabetical sorting and the centring of the logo. Dialogs are answered by buttons armed
 * with Press before the call that shows them. BrowsedUrls, read after a wait, shows what was
 * handed to the browser.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Ardio.Tests.Harness;

namespace Ardio.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Row 1 is P4. The wait ends once the small status label shows one of the known track
        /// titles, so every test starts from a known song.
        /// </summary>
        static frmArdio PlayP4()
        {
            frmArdio form = FreshMainWindow();
            Get<ListBox>(form, "lstChannels").SelectedIndex = 1;
            Key(form, Keys.Enter);
            var title = Get<Label>(form, "smallStatusText");
            Assert.True(WaitFor(() => TrackTitles.Contains(title.Text)));
            return form;
        }

        [Fact]
        public void ChannelInfoAndTheMenuSearchForTheSong()
        {
            frmArdio form = PlayP4();
            string title = Get<Label>(form, "smallStatusText").Text;
            // The title is escaped as a data string, so a space becomes %20.
            string search = "http://www.google.com/search?q=" + Uri.EscapeDataString(title);

            var info = Press("Søk etter sangen");
            Call(form, "menuChannelInfo_Click", null, EventArgs.Empty);
            // The info text starts with the song title and ends with the stream's URL.
            Assert.Contains(info, t => t.StartsWith(title + "\n\nBedriftsinfo:\nP4 Radio Hele Norge AS") && t.EndsWith("URL:\nhttp://p4.p4groupaudio.com/P04_MH"));
            Assert.True(WaitFor(() => BrowsedUrls().Length == 1));

            Call(form, "menuSok_Click", null, EventArgs.Empty);
            Assert.True(WaitFor(() => BrowsedUrls().Length == 2));
            // The dialog button and the menu command open the same search URL.
            Assert.Equal(new[] { search, search }, BrowsedUrls());

            Press("Lukk");
            Call(form, "mainStatusText_Click", null, EventArgs.Empty);
            Key(form, Keys.Space);
            // With Lukk as the answer, neither the status-text click nor Space hands on a URL, so
            // the count stays at two.
            Assert.Equal(2, BrowsedUrls().Length);
            form.Close();
        }

        [Fact]
        public void AboutShowsTheVersionAndHandsOnItsPages()
        {
            frmArdio form = FreshMainWindow();
            var about = Press("Ardios nettsted");
            Call(form, "menuAbout_Click", null, EventArgs.Empty);
            Assert.Contains("Om Ardio v." + Application.ProductVersion, about);
            Press("Foreslå radiokanal");
            Call(form, "menuAbout_Click", null, EventArgs.Empty);
            // The third About dialog is closed, and the suggestion menu then adds the third URL.
            Press("Lukk");
            Call(form, "menuAbout_Click", null, EventArgs.Empty);
            Call(form, "menuSuggest_Click", null, EventArgs.Empty);
            Assert.True(WaitFor(() => BrowsedUrls().Length == 3));
            // The suggestion page appears twice, once from the About dialog's button and once from
            // the menu.
            Assert.Equal(new[] { "http://blog.radioapp.example/ardio", "http://radioapp.example/services/ardio/", "http://radioapp.example/services/ardio/" }, BrowsedUrls());
            form.Close();
        }

        [Fact]
        public void SortingKeepsThePlayIconAndIsRemembered()
        {
            frmArdio form = PlayP4();
            Call(form, "mnuSorterAlfabetisk_Click", null, EventArgs.Empty);
            var channels = Get<ListBox>(form, "lstChannels").Items.Cast<ChannelItem>().ToList();
            Assert.Equal(channels.Select(c => c.mainHeader).OrderBy(h => h), channels.Select(c => c.mainHeader));
            // The play mark follows the playing channel to its new row rather than staying at its
            // old index.
            Assert.Equal(new[] { "P4" }, channels.Where(c => c.iconVisible).Select(c => c.mainHeader));
            Assert.True(Settings.prefsObject.PREF_SORTBYALPHA);
            StopAndClose(form);
        }

        [Fact]
        public void ResizingCentresTheLogo()
        {
            frmArdio form = FreshMainWindow();
            form.Width = 500;
            var logo = Get<SuperPicture>(form, "canArdioLogo");
            // The logo is centred on the form's Width: at 500, a logo 200 wide sits at 150.
            Assert.Equal(250 - logo.Width / 2, logo.Left);
            form.Close();
        }
    }
}
