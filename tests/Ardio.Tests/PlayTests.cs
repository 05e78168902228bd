/*
 * Tests playback from the main window: the keyboard and the stop button, the buffering marquee,
 * the now-playing title for redirected, unanswered and offline streams, and picks from a group
 * row's sub-channels. One test drives a StreamPlayer on its own to show that a stream that fails
 * never reaches Playing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Ardio.Tests.Harness;

namespace Ardio.Tests
{
    public class PlayTests
    {
        static bool Playing(frmArdio form)
        {
            // Reads the private player; isPlaying stays false while it is still buffering.
            return Get<StreamPlayer.StreamPlayer>(form, "radioPlayer").isPlaying;
        }

        [Fact]
        public void EnterPlaysTheChannelSpaceAndStoppStopIt()
        {
            frmArdio form = FreshMainWindow();
            var list = Get<ListBox>(form, "lstChannels");
            var marquee = Get<ProgressBar>(form, "bufferBar");
            list.SelectedIndex = 1;
            Key(form, Keys.Enter);
            // The marquee shows at once after Enter and hides only after the buffer is full enough
            // to play.
            Assert.True(marquee.Visible);
            Assert.True(WaitFor(() => !marquee.Visible));
            Assert.True(Playing(form));
            Assert.True(((ChannelItem)list.Items[1]).iconVisible);
            Assert.Equal("P4", Get<Label>(form, "mainStatusText").Text);

            Key(form, Keys.Space);
            Assert.False(Playing(form));
            Assert.False(((ChannelItem)list.Items[1]).iconVisible);
            // Space clears the play mark and shows the stopped status text.
            Assert.Equal("Radioavspilling er stoppet", Get<Label>(form, "mainStatusText").Text);

            list.SelectedIndex = 3;
            Key(form, Keys.Enter);
            Assert.True(WaitFor(() => Playing(form)));
            Get<Button>(form, "btnStop").PerformClick();
            Assert.False(Playing(form));
            // Once playback stops, the stop button is hidden too.
            Assert.False(Get<Button>(form, "btnStop").Visible);
            form.Close();
        }

        [Fact]
        public void AStreamThatFailsNeverReportsPlaying()
        {
            var player = new StreamPlayer.StreamPlayer();
            player.PlayStream("http://radioapp.example/");
            // No MP3 frame ever arrives, so the buffer never passes two seconds and four seconds
            // of waiting end false.
            Assert.False(WaitFor(() => player.isPlaying, 4));
            // Still needed: the player stays in Buffering, with its timer and thread alive, until
            // it is stopped.
            player.StopPlayback();
        }

        /// <summary>
        /// The title comes from the metadata service for the final URL behind the redirect of the
        /// tx-bauerno host, with the token that FetchMeta builds.
        /// </summary>
        [Fact]
        public void NowPlayingShowsTheTitleOfTheRedirectedStream()
        {
            frmArdio form = FreshMainWindow();
            // Row 0 is the channel whose stream goes through the redirect.
            Get<ListBox>(form, "lstChannels").SelectedIndex = 0;
            Key(form, Keys.Enter);
            var title = Get<Label>(form, "smallStatusText");
            // The label's text is passed as the assert message, so a failure shows what was
            // displayed.
            Assert.True(WaitFor(() => TrackTitles.Contains(title.Text)), title.Text);
            StopAndClose(form);
        }

        [Fact]
        public void NowPlayingWithoutAnAnswerOrANetwork()
        {
            frmArdio form = FreshMainWindow();
            Call(form, "StartPlayingExtended", new ChannelItem(1, 1, "Ingen", "", "http://radioapp.example/"));
            var title = Get<Label>(form, "smallStatusText");
            // A URL with no metadata behind it shows the not-available text instead of a title.
            Assert.True(WaitFor(() => title.Text == "Kanalinfo ikke tilgjengelig"), title.Text);

            var alert = Press("OK");
            RestartServer(null);
            try
            {
                // Called directly while the harness server is restarted with null; the finally
                // restores it before the asserts that follow.
                Call(form, "FetchMeta");
                Assert.True(WaitFor(() => alert.Count > 0));
            }
            finally
            {
                RestartServer("1.0.0");
            }
            Assert.Contains("Feil ved nettverkstilkoblingen.", alert);
            Assert.Equal("Radioavspilling er stoppet", Get<Label>(form, "mainStatusText").Text);
            // After the network error, the metadata timer is stopped, so the alert is not raised
            // again.
            Assert.False(Get<System.Windows.Forms.Timer>(form, "fetchMetaTimer").Enabled);
            form.Close();
        }

        /// <summary>
        /// A group row opens the picker of its sub-channels: a pick plays and marks the group
        /// row, Lukk leaves the playing channel as it was.
        /// </summary>
        [Fact]
        public void GroupRowsPlayAPickFromTheirSubChannels()
        {
            frmArdio form = FreshMainWindow();
            var list = Get<ListBox>(form, "lstChannels");
            // Row 2 is a group row, and Enter on it opens the sub-channel picker.
            list.SelectedIndex = 2;
            string[] offered = null;
            WhenOpen(f => f is frmSelectChannel, f =>
            {
                var picks = Get<ListBox>(f, "lstChannels");
                offered = picks.Items.Cast<ChannelItem>().Select(c => c.mainHeader).ToArray();
                picks.SelectedIndex = 1;
                Key(f, Keys.Return);
            });
            Key(form, Keys.Enter);
            Assert.Equal(new[] { "P5 Hits", "P5 Nonstop" }, offered);
            Assert.Equal("P5 Nonstop", Get<ChannelItem>(form, "playingNow").mainHeader);
            // The group row carries the play mark even though one of its sub-channels is playing.
            Assert.True(((ChannelItem)list.Items[2]).iconVisible);

            // Cancelling the picker changes nothing: the sub-channel picked before keeps playing.
            WhenOpen(f => f is frmSelectChannel, f => Get<Button>(f, "btnCancel").PerformClick());
            Key(form, Keys.Enter);
            Assert.Equal("P5 Nonstop", Get<ChannelItem>(form, "playingNow").mainHeader);
            StopAndClose(form);
        }
    }
}
