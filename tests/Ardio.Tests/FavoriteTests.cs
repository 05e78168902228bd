/*
 * Tests favourites end to end through the main window and the frmSelectChannel picker. Private
 * handlers are called by reflection and private fields are read with Get. Each picker is answered
 * inside a WhenOpen callback that is registered before the call that opens it, and the values it
 * captures are asserted only after that call returns.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Ardio.Tests.Harness;

namespace Ardio.Tests
{
    public class FavoriteTests
    {
        [Fact]
        public void FavouritesOutliveARestartAndAPickPlays()
        {
            frmArdio form = FreshMainWindow();
            var list = Get<ListBox>(form, "lstChannels");
            // Row 1 is the P4 channel, as the picker's contents confirm later.
            list.SelectedIndex = 1;
            Call(form, "menuItemAddToFavorite_Click", null, EventArgs.Empty);
            form.Close();
            Settings.SaveSettings();
            // With the in-memory prefs replaced, the favourite can reach the reopened window only
            // through what SaveSettings stored.
            Settings.prefsObject = new Prefs();

            form = OpenMainWindow();
            ChannelItem[] shown = null;
            int height = 0;
            WhenOpen(f => f is frmSelectChannel, f =>
            {
                var favourites = Get<ListBox>(f, "lstChannels");
                shown = favourites.Items.Cast<ChannelItem>().ToArray();
                height = f.Height;
                favourites.SelectedIndex = 0;
                Key(f, Keys.Return);
            });
            // Returns only after the picker closes, by which time the callback has filled shown
            // and height.
            Call(form, "btnFavorites_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "P4" }, shown.Select(c => c.mainHeader));
            Assert.NotNull(shown[0].channelIcon);
            // The picker opens at the height stored for favourites.
            Assert.Equal(Settings.prefsObject.PREF_FAVORITEHEIGHT, height);
            Assert.Equal("P4", Get<ChannelItem>(form, "playingNow").mainHeader);
            StopAndClose(form);
        }

        /// <summary>
        /// The favourites dialog adds the playing channel once, and Delete removes the selected
        /// favourite; the height it is closed with is kept.
        /// </summary>
        [Fact]
        public void ThePlayingChannelIsAddedAndDeleteRemoves()
        {
            frmArdio form = FreshMainWindow();
            // Plays a channel directly, so the picker has a current channel to offer.
            Call(form, "StartPlayingExtended", new ChannelItem(300, 40, "P5 Nonstop", "Nonstop hits", "http://p5n.p4groupaudio.com/P05AMH"));
            string[] afterAdd = null, afterDelete = null;
            bool offeredAgain = true;
            WhenOpen(f => f is frmSelectChannel, f =>
            {
                var favourites = Get<ListBox>(f, "lstChannels");
                Get<Button>(f, "btnAddCurrentChannel").PerformClick();
                afterAdd = favourites.Items.Cast<ChannelItem>().Select(c => c.mainHeader).ToArray();
                // Once the playing channel is added, the add button hides, so it can't be added a
                // second time.
                offeredAgain = Get<Button>(f, "btnAddCurrentChannel").Visible;
                favourites.SelectedIndex = 0;
                Key(f, Keys.Delete);
                afterDelete = favourites.Items.Cast<ChannelItem>().Select(c => c.mainHeader).ToArray();
                // Set before Cancel: the assert below shows the height is kept even when the
                // picker is cancelled.
                f.Height = 500;
                Get<Button>(f, "btnCancel").PerformClick();
            });
            Call(form, "menuFavoritter_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "P5 Nonstop" }, afterAdd);
            Assert.False(offeredAgain);
            Assert.Empty(afterDelete);
            Assert.Empty(Settings.prefsObject.PREF_FAVORITES);
            Assert.Equal(500, Settings.prefsObject.PREF_FAVORITEHEIGHT);
            Assert.Equal("P5 Nonstop", Get<ChannelItem>(form, "playingNow").mainHeader);
            StopAndClose(form);
        }

        [Fact]
        public void GroupRowsOfferNoFavouriteStaleFavouritesDropOutAndUnreadableOnesStay()
        {
            frmArdio form = FreshMainWindow();
            var list = Get<ListBox>(form, "lstChannels");
            bool offered = false;
            Get<ContextMenu>(form, "mnuFavorites").Popup += (sender, e) => offered = true;
            // Row 2 is a group row; the click lands 5 pixels inside it.
            var row = list.GetItemRectangle(2);
            Call(form, "lstChannels_MouseUp", null, new MouseEventArgs(MouseButtons.Right, 1, row.X + 5, row.Y + 5, 0));
            Assert.Equal(2, list.SelectedIndex);
            // The right click selects the row but never opens the favourites menu.
            Assert.False(offered);
            form.Close();

            Settings.prefsObject.PREF_FAVORITES.Add(new FavItem(999));
            Settings.prefsObject.PREF_FAVORITES.Add(new FavItem(47));
            // The favourite with id 999 matches no channel and is left out, while id 47 resolves
            // to its channel.
            Assert.Equal(new[] { "P1 Finnmark" }, FavoriteController.GetFavorites().Select(c => c.mainHeader));

            // A favourite that can't be read keeps an add from saving over the stored ones.
            Settings.prefsObject.PREF_FAVORITES.Add(null);
            FavoriteController.AddFavorite(new ChannelItem(1, 2, "P4", "Lyden av Norge", "http://radioapp.example/p4"));
            // The stored list comes back exactly as it was: P4 is not added and the null entry
            // stays.
            Assert.Equal(new int?[] { 999, 47, null }, Settings.prefsObject.PREF_FAVORITES.Select(f => f?.favId));
        }
    }
}
