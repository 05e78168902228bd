/*
 * A radio player's main window: it fills an owner-drawn list of channels, plays the chosen stream
 * through a StreamPlayer and shows the current title fetched from a metadata service. Playback
 * starts from StartPlaying (list) or OpenFavorites (picker), and both lead to StartPlayingExtended
 * and PlayChannel; StopPlaying turns the same controls, timers and menu items back off. The field
 * playingNow is the shared state: PlayChannel sets it, StopPlaying clears it, and FetchMeta, the
 * info dialog, the favorites picker and list rebuilding read it. A 500 ms timer hides the
 * buffering marquee once the player reports playback, and a 45 s timer refreshes the title. Window
 * geometry, sort order and the first-start flag are read from Settings.prefsObject on load and
 * written on close.
 */
using Microsoft.Samples;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Net.Http;
using System.Windows.Forms;

namespace Ardio {
    public class frmArdio : Form {

        /// <summary>
        /// Channel now playing, or null when stopped. It can be a channel returned by a picker
        /// rather than a row of the list, so rows are matched to it by id and not by reference.
        /// </summary>
        private ChannelItem playingNow;
        /// <summary>
        /// One player for the life of the form; PlayChannel stops it before starting each new
        /// stream.
        /// </summary>
        private StreamPlayer.StreamPlayer radioPlayer = new StreamPlayer.StreamPlayer();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label mainStatusText;
        private System.Windows.Forms.Label smallStatusText;
        private System.Windows.Forms.ProgressBar bufferBar;
        private System.Windows.Forms.ListBox lstChannels;
        private System.Windows.Forms.Timer bufferTimerController;
        private System.Windows.Forms.Timer fetchMetaTimer;
        private System.Windows.Forms.ContextMenu mnuMain;
        private System.Windows.Forms.MenuItem menuAbout;
        private System.Windows.Forms.MenuItem menuSuggest;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuUpdate;
        private System.Windows.Forms.MenuItem menuChannelInfo;
        private System.Windows.Forms.MenuItem menuSok;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem menuAvslutt;
        private System.Windows.Forms.Button btnFavorites;
        private System.Windows.Forms.ContextMenu mnuFavorites;
        private System.Windows.Forms.MenuItem menuItemAddToFavorite;
        private SuperPicture canArdioLogo;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuFavoritter;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.MenuItem mnuSorterAlfabetisk;
        private System.Windows.Forms.MenuItem menuItem4;
            
        public frmArdio() {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();            
        }
        
        /// <summary>
        /// Centres the logo with integer halves, e.g. a 331 px wide form and a 100 px logo give 165
        /// - 50 = 115. The list is redrawn because DrawItem places the play icon from the list's
        /// width.
        /// </summary>
        private void frmArdio_Resize(object sender, System.EventArgs e) {
            canArdioLogo.Left = this.Width/2 - canArdioLogo.Width/2;
            lstChannels.Refresh();
        }
        
        private void frmArdio_Load(object sender, System.EventArgs e) {
            // Must run first, since everything below reads Settings.prefsObject.
            Settings.LoadSettings();

            using(System.Drawing.Graphics g = this.CreateGraphics()) {
                // The horizontal DPI is stored once, before any row is drawn.
                AppHelper.systemDpi = (int)g.DpiX;
            }

            if(Settings.prefsObject.PREF_FIRSTSTART == true) {
                FirstStart();
            }

            SetFavBtnIcon(btnFavorites);
            // Left -1 and a width of client width + 2 put the list's left and right borders just
            // outside the client area.
            lstChannels.Left = -1;
            lstChannels.Width = this.ClientSize.Width + 2;
            // Called directly with null event args so the logo is centred before the window is
            // first shown.
            this.frmArdio_Resize(this,null);

            // Restore the window position from the settings. Mono moves only the anchored controls
            // that are shown, so the Stop button and the marquee are shown while the size changes.
            btnStop.Visible = bufferBar.Visible = true;
            this.Height = Settings.prefsObject.PREF_WINDOWHEIGHT;
            this.Width = Settings.prefsObject.PREF_WINDOWWIDTH;
            btnStop.Visible = bufferBar.Visible = false;
            if(Settings.prefsObject.PREF_WINDOWTOP != -10) { // Don't set the screen position unless it is definitely loaded, because this sets the form to CenterScreen.
                this.Left = Settings.prefsObject.PREF_WINDOWLEFT;
                this.Top = Settings.prefsObject.PREF_WINDOWTOP;
                // Mono centres the window after Load unless the position is manual.
                this.StartPosition = FormStartPosition.Manual;
            }

            // Fyll listboxen med alle kanalene
            ChannelHelper.PrepareListbox(lstChannels);
            CreateListboxContent();
            mnuSorterAlfabetisk.Checked = Settings.prefsObject.PREF_SORTBYALPHA;
            canArdioLogo.Cursor = AppHelper.GetSystemCursor(AppHelper.win32cursors.IDC_HAND);

            // Runs last, after the window and list are set up.
            AppHelper.CheckForUpdate(this);
        }
        
        /// <summary>
        /// Each row is painted by hand: an optional stripe, the channel logo, a title and a grey
        /// subtitle, and a play icon on the playing row. An index of -1 means there is no item to
        /// paint.
        /// </summary>
        private void lstChannels_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
            if(e.Index == -1) return;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            ChannelItem item = (ChannelItem)lstChannels.Items[e.Index];
            int left = e.Bounds.Left;
            int top = e.Bounds.Top;
            System.Drawing.Brush mainHeaderColor = System.Drawing.Brushes.Black;
            // A new brush for each row, disposed at the end of the method unless it was swapped
            // for the shared white one.
            System.Drawing.Brush subHeaderColor = new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml("#909090"));
            System.Drawing.Bitmap playicon = imgres.play;
            bool iconIsColored = false;

            // Selected rows get white text and the inverted play icon. iconIsColored also records
            // that subHeaderColor now holds the shared Brushes.White, which must not be disposed.
            if((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                // Item is selected
                mainHeaderColor = System.Drawing.Brushes.White;
                subHeaderColor.Dispose();
                subHeaderColor = System.Drawing.Brushes.White;
                playicon = imgres.play_invert;
                iconIsColored = true;
            }

            // Clean up the canvas
            e.DrawBackground();

            // Draw background box
            if(e.Index % 2 != 0 && !iconIsColored) {
                using(System.Drawing.Brush stripe = new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml("#F5F5F5")))
                    e.Graphics.FillRectangle(stripe, e.Bounds);
            }

            // Set default graphics
            int channelLogoWidth = 32;
            int playIconWidth = 29;
            int putTextOffset = left + 42;
            int mainHeaderPosY = top + 5;
            int subHeaderPosY = top + 21;
            int playIconOffsetY = top + 6;
            // Measured from the list's right edge: a 333 px wide list puts a 29 px icon at x =
            // 278, ending at 307.
            int playIconOffsetX = lstChannels.Width - 55;

            // Check for HiDPI settings
            if(AppHelper.IsHighDPI()) {
                channelLogoWidth = 48;
                putTextOffset = left + 57;
                mainHeaderPosY = top + 7;
                subHeaderPosY = top + 29;
                playIconWidth = 32; // Yes, we HAVE to do it this way.
                playIconOffsetY = top + 11;
                playIconOffsetX = lstChannels.Width - 65;
            }

            // Check for Playing-artwork to show next to the logo.
            if(item.iconVisible) {
                e.Graphics.DrawImage(playicon, playIconOffsetX, playIconOffsetY, playIconWidth, playIconWidth);
            }

            // Draw item content
            e.Graphics.DrawImage(item.channelIcon, (left + 5), (top + 4), channelLogoWidth, channelLogoWidth);
            e.Graphics.DrawString(item.mainHeader, System.Windows.Forms.Control.DefaultFont, mainHeaderColor, putTextOffset, mainHeaderPosY);
            e.Graphics.DrawString(item.subHeader, System.Windows.Forms.Control.DefaultFont, subHeaderColor, putTextOffset, subHeaderPosY);
            // The grey brush was made here; the white one of a selected row is shared.
            if(!iconIsColored) subHeaderColor.Dispose();
        }
        
        private void btnStop_Click(object sender, System.EventArgs e) {
            this.StopPlaying();
        }
        
        /// <summary>
        /// Playback is stopped and the window geometry is written into the prefs. frmArdio_Load
        /// reads these values back on the next start. A minimized window keeps the place it is
        /// restored to, not its off-screen one.
        /// </summary>
        private void frmArdio_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            // The stream is stopped before the geometry is saved.
            radioPlayer.StopPlayback();
            System.Drawing.Rectangle bounds = this.WindowState == FormWindowState.Minimized ? this.RestoreBounds : this.Bounds;
            Settings.prefsObject.PREF_WINDOWHEIGHT = bounds.Height;
            Settings.prefsObject.PREF_WINDOWWIDTH = bounds.Width;
            Settings.prefsObject.PREF_WINDOWLEFT = bounds.Left;
            Settings.prefsObject.PREF_WINDOWTOP = bounds.Top;
        }
        
        /// <summary>
        /// Polls every 500 ms while buffering. Once the player reports playing, the marquee is
        /// hidden and the timer turns itself off until PlayChannel starts it again.
        /// </summary>
        private void bufferTimerController_Tick(object sender, System.EventArgs e) {
            if(radioPlayer.isPlaying) {
                bufferBar.Visible = false;
                bufferTimerController.Enabled = false;
            }
        }
        
        private void lstChannels_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
            StartPlaying();
        }
        
        private void lstChannels_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            // Enter plays the selected row and Space stops playback.
            if(e.KeyCode == System.Windows.Forms.Keys.Enter) StartPlaying();
            if(e.KeyCode == System.Windows.Forms.Keys.Space) StopPlaying();
        }

        private void fetchMetaTimer_Tick(object sender, System.EventArgs e) {
            FetchMeta();
        }
        
        /// <summary>
        /// Both status labels open the info dialog, which does nothing while playingNow is null.
        /// </summary>
        private void mainStatusText_Click(object sender, System.EventArgs e) {
            ShowChannelInfoWindow();
        }

        private void smallStatusText_Click(object sender, System.EventArgs e) {
            ShowChannelInfoWindow();
        }
        
        private void btnFavorites_Click(object sender, System.EventArgs e) {
            OpenFavorites();
        }
        
        private void lstChannels_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            // A right click first selects the row under the pointer, so the add-to-favorites item
            // acts on that row. IndexFromPoint gives -1 for empty space below the last row, and
            // then no menu opens.
            if(e.Button == MouseButtons.Right) {
                int nIndex=lstChannels.IndexFromPoint(e.Location);
                if(nIndex >= 0) {
                    lstChannels.SelectedIndex = nIndex;
                    ChannelItem item = (ChannelItem)lstChannels.SelectedItem;

                    // Check for special channels
                    if(item.id == Constants.P5_CHANNELS || item.id == Constants.NRK_P1_CHANNELS) {
                        return;
                    }
                    else {
                        mnuFavorites.Show(lstChannels, e.Location);
                    }
                }
            }
        }
        
        private void canArdioLogo_Click(object sender, System.EventArgs e) {
            // The menu opens at the logo's lower-left corner.
            mnuMain.Show(canArdioLogo, new Point(0, canArdioLogo.Height));
        }
        
        private void menuAvslutt_Click(object sender, System.EventArgs e) {
            Application.Exit();
        }
        
        private void menuSuggest_Click(object sender, System.EventArgs e) {
            AppHelper.OpenUrl(Constants.ardioSuggestUrl);
        }
        
        private void menuUpdate_Click(object sender, System.EventArgs e) {
            FetchMeta();
        }
        
        private void menuChannelInfo_Click(object sender, System.EventArgs e) {
            ShowChannelInfoWindow(true);
        }
        
        private void menuSok_Click(object sender, System.EventArgs e) {
            // Searches for the subtitle text, which holds the fetched title while playing.
            AppHelper.GoogleSearch(smallStatusText.Text);
        }
        
        private void menuAbout_Click(object sender, System.EventArgs e) {
            // Show returns the id of the pressed button: the custom ids 0x37 and 0x2c open pages,
            // while Close returns its own id, which the switch ignores. DefaultButton 8 is the
            // Win32 IDCLOSE id, so Close is the default.
            TaskDialog dialog = new TaskDialog();
            int ret = 0;

            TaskDialogButton button1 = new TaskDialogButton(0x37, "Foreslå radiokanal");
            TaskDialogButton button2 = new TaskDialogButton(0x2c, "Ardios nettsted");
            TaskDialogButton[] buttonArray = new TaskDialogButton[]{button1, button2};

            dialog.Buttons = buttonArray;
            dialog.CommonButtons = TaskDialogCommonButtons.Close;
            dialog.DefaultButton = 8;
            dialog.Content = "Norges enkleste nettradio\n\nDesignet og utviklet av Per Eksempel.\n© Kopibeskyttet 2016-2019\n\nAlle radiokanaler er kopibeskyttet av sine eiere/utgivere. Per Eksempel er ikke ansvarlig for noe av det som blir formidlet via disse kanalene.";
            // The version shown comes from the assembly's product version.
            dialog.MainInstruction = "Om Ardio v."+ Application.ProductVersion;
            dialog.CustomMainIcon = this.Icon;
            dialog.WindowTitle = Application.ProductName;
            ret = dialog.Show(this);

            switch(ret) {
                case 0x2c:
                    AppHelper.OpenUrl(Constants.ardioWebpage);
                    break;
                case 0x37:
                    AppHelper.OpenUrl(Constants.ardioSuggestUrl);
                    break;
            }
        }
        
        private void menuItemAddToFavorite_Click(object sender, System.EventArgs e) {
            FavoriteController.AddFavorite((ChannelItem)lstChannels.SelectedItem);
        }
        
        private void menuFavoritter_Click(object sender, System.EventArgs e) {
            OpenFavorites();
        }
        
        private void mnuSorterAlfabetisk_Click(object sender, System.EventArgs e) {
            // The new state is both stored in the prefs and used to rebuild the list at once.
            mnuSorterAlfabetisk.Checked=!mnuSorterAlfabetisk.Checked;
            Settings.prefsObject.PREF_SORTBYALPHA = mnuSorterAlfabetisk.Checked;
            CreateListboxContent();
        }
        
        #region Core functions
        
        /// <summary>
        /// Only clears the flags; callers redraw the list themselves.
        /// </summary>
        private void ClearPlayIcons() {
            foreach(ChannelItem item in lstChannels.Items) {
                item.iconVisible = false;
            }
        }

        /// <summary>
        /// All flags are cleared first, so at most the rows with the playing channel's id are
        /// marked. The list is redrawn after each match.
        /// </summary>
        private void SetPlayIcon(ChannelItem item) {
            ClearPlayIcons();
            
            foreach(ChannelItem itemInList in lstChannels.Items) {
                if(itemInList.id == item.id) {
                    itemInList.iconVisible = true;
                    this.lstChannels.Refresh();
                }
            }
        }

        /// <summary>
        /// Resets all playback state: status texts, player, stop button, marquee, both timers and
        /// the three menu items that need a channel. Clearing playingNow is what closes the routes
        /// into FetchMeta and the info dialog.
        /// </summary>
        private void StopPlaying() {
            ClearPlayIcons();
            mainStatusText.Text = "Radioavspilling er stoppet";
            smallStatusText.Text = "Vennligst velg en kanal fra listen";
            radioPlayer.StopPlayback();
            btnStop.Visible = false;
            playingNow = null;
            lstChannels.Refresh();
            bufferTimerController.Enabled = false;
            bufferBar.Enabled = false;
            bufferBar.Visible = false;
            fetchMetaTimer.Enabled = false;
            menuChannelInfo.Enabled = false;
            menuUpdate.Enabled = false;
            menuSok.Enabled = false;
        }

        private void StartPlaying() {
            // With no selection nothing happens.
            if(lstChannels.SelectedIndex != -1) {
                ChannelItem item = (ChannelItem)lstChannels.SelectedItem;
                ChannelItem playChannel = null;
                
                // The two group ids open a picker for that group with the group's icon; any other
                // row is played as it is. A null result from the picker reaches
                // StartPlayingExtended, which then returns without change.
                switch(item.id) {
                    case Constants.P5_CHANNELS:
                        playChannel = frmSelectChannel.SelectChannel(Constants.P5_CHANNELS, item.channelIcon, this, null);
                        break;
                    case Constants.NRK_P1_CHANNELS:
                        playChannel = frmSelectChannel.SelectChannel(Constants.NRK_P1_CHANNELS, item.channelIcon, this, null);
                        break;
                    default:
                        playChannel = item;
                        break;
                }

                StartPlayingExtended(playChannel);
            }
        }
        
        private void StartPlayingExtended(ChannelItem playingChannel) {
            // A null channel leaves the current playback and controls untouched.
            if(playingChannel == null) return;

            // The icon is marked before playback starts, then the stop button, the 45 s title
            // timer and the channel menu items are turned on.
            this.SetPlayIcon(playingChannel);
            this.PlayChannel(playingChannel);
            btnStop.Visible = true;
            fetchMetaTimer.Enabled = true;
            menuChannelInfo.Enabled = true;
            menuUpdate.Enabled = true;
            menuSok.Enabled = true;
        }
        
        private void PlayChannel(ChannelItem channel) {
            // The previous stream is stopped first, so switching channels never plays two streams
            // at once.
            radioPlayer.StopPlayback();
            bufferBar.Enabled = true;
            bufferBar.Visible = true;
            bufferTimerController.Enabled = true;
            // Set before FetchMeta below, which reads playingNow for the address and as the
            // channel a reply belongs to.
            playingNow = channel;

            mainStatusText.Text = channel.mainHeader;
            smallStatusText.Text = "Laster...";

            radioPlayer.PlayStream(channel.radioUrl);
            FetchMeta();
        }

        private async void FetchMeta() {
            // The service needs the stream's final address rather than the configured one, so
            // redirects are resolved first. This relies on playingNow being set: StopPlaying
            // clears it and also turns off the 45 s timer and the update menu item, which are the
            // routes back in here. A reply that comes after a switch or a stop is dropped.
            ChannelItem requestedChannel = playingNow;
            string radioAudioUrl = await AppHelper.GetFinalRedirectAsync(playingNow.radioUrl);
            // The password and salt are placed around the resolved address and hashed together;
            // the hash goes to the service as the token next to the address.
            string submit_password = "SUBMIT_PASSWORD_PLACEHOLDER";
            string submit_salt = "SUBMIT_SALT_PLACEHOLDER";

            string submit_token = AppHelper.GenerateHash(submit_password + radioAudioUrl + submit_salt);
            var values = new Dictionary<string, string>() {
                {"url", radioAudioUrl},
                {"token", submit_token}
            };

            // Sent as a form-encoded POST with the two fields url and token.
            var content = new FormUrlEncodedContent(values);
            string resultstring;

            try {
                var response = await AppHelper.restClient.PostAsync(Constants.ardioMetadataAPIurl, content);
                // An error status has no title in its body, so it counts as an empty answer.
                resultstring = response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : "";
                // Reference check: if channel A was playing when the request went out and channel
                // B now plays, A != B and the reply is ignored; after a stop playingNow is null,
                // which also differs.
                if(requestedChannel != playingNow) return;
                // An empty reply shows a "not available" text instead of blanking the label.
                if(resultstring != "") {
                    smallStatusText.Text = resultstring;
                }
                else {
                    smallStatusText.Text = "Kanalinfo ikke tilgjengelig";
                }
            }
            catch(Exception) {
                // A failed request stops playback completely and shows an error dialog.
                StopPlaying();
                AppHelper.SimpleAlert("Feil ved nettverkstilkoblingen.", "En feil oppstod", TaskDialogIcon.Error, this);
            }
        }
        
        /// <summary>
        /// Runs from Load only while PREF_FIRSTSTART is true; the flag is cleared after the dialog
        /// closes, so the text appears once per settings file.
        /// </summary>
        private void FirstStart() {
            string message = "Velkommen til Ardio, norges enkleste nettradio for Windows! Ardio er laget for å gi deg rask og enkel tilgang til norsk radio via internett. \nHvis du bruker Ardio via mobilnettet, kan ekstra kostnader følge. Pass derfor alltid på hvor mye datatrafikk som er inkludert i ditt abonnement, og hva en eventuell overstigelse vil koste.\n\nDersom du savner en radiokanal, eller har tips og tilbakemeldinger til appen, gå inn på hovedmenyen og velg \"Om Ardio\". Her vil du finne kontaktinformasjon.\n\nLykke til med bruken av Ardio!";
            
            TaskDialog dialog = new TaskDialog();
            dialog.MainInstruction = "Velkommen til Ardio";
            dialog.Content = message;
            dialog.CustomMainIcon = this.Icon;
            dialog.WindowTitle = Application.ProductName;
            dialog.Show(this);

            Settings.prefsObject.PREF_FIRSTSTART = false;
        }

        /// <summary>
        /// Shows the playing channel's title and subtitle. expandedInfo, used by the menu item,
        /// appends the channel's legal info and stream URL. The dialog's search button repeats the
        /// search for the subtitle text.
        /// </summary>
        private void ShowChannelInfoWindow(bool expandedInfo = false) {
            if(playingNow != null) {
                ChannelItem channel = playingNow;
                TaskDialog dialog = new TaskDialog();
                TaskDialogButton button1 = new TaskDialogButton(0x37, "Søk etter sangen");
                TaskDialogButton[] buttonArray = new TaskDialogButton[]{button1};

                dialog.CommonButtons = TaskDialogCommonButtons.Close;
                dialog.MainInstruction = mainStatusText.Text;
                dialog.Content = smallStatusText.Text;
                dialog.Buttons = buttonArray;
                dialog.DefaultButton = 8;
                int ret = 0;
                
                if(expandedInfo) {
                    dialog.Content += "\n\nBedriftsinfo:\n"+ channel.legalInfo +"\n\nURL:\n"+ channel.radioUrl;
                }
                
                try {
                    // The channel bitmap is turned into an icon through an HICON; if that throws,
                    // the standard information icon is used instead.
                    dialog.CustomMainIcon = System.Drawing.Icon.FromHandle(channel.channelIcon.GetHicon());
                }
                catch(Exception) {
                    dialog.MainIcon = TaskDialogIcon.Information;
                }
                
                dialog.WindowTitle = Application.ProductName;
                ret = dialog.Show(this);

                // Compared with button1.ButtonId, so the id stays in one place.
                if(ret == button1.ButtonId) {
                    AppHelper.GoogleSearch(smallStatusText.Text);
                }
            }
        }
        
        private void SetFavBtnIcon(Button btn) {
            // The favorites image is scaled to a square 10 px smaller than the button's height,
            // e.g. 33 → 23 × 23.
            Bitmap icon = new Bitmap(imgres.favs, new Size(btn.Height - 10 , btn.Height - 10));
            btn.FlatStyle = FlatStyle.Standard;
            btn.Image = icon;
        }
        #endregion
        
        #region Contentfunctions
        private void OpenFavorites() {
            // The picker gets playingNow as well, and a channel chosen from it plays through the
            // same path as a list choice.
            ChannelItem playingChannel = frmSelectChannel.SelectChannel(Constants.FAVORITE_CHANNELS, imgres.favs, this, playingNow);
            StartPlayingExtended(playingChannel);
        }

        private void CreateListboxContent() {
            // The channel lists are rebuilt and the list box refilled; the play icon is then set
            // again on the playing channel's row.
            ChannelHelper.PopulateChannelLists();
            ChannelHelper.AppendChannelsToListbox(lstChannels, -1);
            if(playingNow != null) SetPlayIcon(playingNow);
        }
        #endregion

        private void mnuMain_Popup(object sender, EventArgs e) {

        }

        /// <summary>
        /// Disposes resources used by this form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only on an explicit dispose; the container owns the two timers and the tooltip
            // created with it.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmArdio));
            this.btnStop = new System.Windows.Forms.Button();
            this.mainStatusText = new System.Windows.Forms.Label();
            this.smallStatusText = new System.Windows.Forms.Label();
            this.bufferBar = new System.Windows.Forms.ProgressBar();
            this.lstChannels = new System.Windows.Forms.ListBox();
            this.bufferTimerController = new System.Windows.Forms.Timer(this.components);
            this.fetchMetaTimer = new System.Windows.Forms.Timer(this.components);
            this.mnuMain = new System.Windows.Forms.ContextMenu();
            this.menuAbout = new System.Windows.Forms.MenuItem();
            this.menuSuggest = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuFavoritter = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuChannelInfo = new System.Windows.Forms.MenuItem();
            this.menuSok = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.mnuSorterAlfabetisk = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuAvslutt = new System.Windows.Forms.MenuItem();
            this.btnFavorites = new System.Windows.Forms.Button();
            this.mnuFavorites = new System.Windows.Forms.ContextMenu();
            this.menuItemAddToFavorite = new System.Windows.Forms.MenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.canArdioLogo = new SuperPicture();
            ((System.ComponentModel.ISupportInitialize)(this.canArdioLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStop.Location = new System.Drawing.Point(244, 369);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 25);
            this.btnStop.TabIndex = 2;
            this.btnStop.Text = "Stopp";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Visible = false;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // mainStatusText
            // 
            this.mainStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainStatusText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mainStatusText.Location = new System.Drawing.Point(12, 363);
            this.mainStatusText.Name = "mainStatusText";
            this.mainStatusText.Size = new System.Drawing.Size(226, 16);
            this.mainStatusText.TabIndex = 3;
            this.mainStatusText.Text = "Velg en kanal fra listen";
            this.mainStatusText.Click += new System.EventHandler(this.mainStatusText_Click);
            // 
            // smallStatusText
            // 
            this.smallStatusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.smallStatusText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.smallStatusText.Location = new System.Drawing.Point(12, 383);
            this.smallStatusText.Name = "smallStatusText";
            this.smallStatusText.Size = new System.Drawing.Size(226, 16);
            this.smallStatusText.TabIndex = 4;
            this.smallStatusText.UseMnemonic = false;
            this.smallStatusText.Click += new System.EventHandler(this.smallStatusText_Click);
            // 
            // bufferBar
            // 
            this.bufferBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bufferBar.Location = new System.Drawing.Point(295, 22);
            this.bufferBar.MarqueeAnimationSpeed = 10;
            this.bufferBar.Name = "bufferBar";
            this.bufferBar.Size = new System.Drawing.Size(24, 23);
            this.bufferBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.bufferBar.TabIndex = 5;
            this.bufferBar.Visible = false;
            // 
            // lstChannels
            // 
            this.lstChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstChannels.FormattingEnabled = true;
            this.lstChannels.IntegralHeight = false;
            this.lstChannels.Location = new System.Drawing.Point(91, 65);
            this.lstChannels.Name = "lstChannels";
            this.lstChannels.Size = new System.Drawing.Size(166, 293);
            this.lstChannels.TabIndex = 6;
            this.lstChannels.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstChannels_DrawItem);
            this.lstChannels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstChannels_KeyDown);
            this.lstChannels.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstChannels_MouseDoubleClick);
            this.lstChannels.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstChannels_MouseUp);
            // 
            // bufferTimerController
            // 
            this.bufferTimerController.Interval = 500;
            this.bufferTimerController.Tick += new System.EventHandler(this.bufferTimerController_Tick);
            // 
            // fetchMetaTimer
            // 
            this.fetchMetaTimer.Interval = 45000;
            this.fetchMetaTimer.Tick += new System.EventHandler(this.fetchMetaTimer_Tick);
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                    this.menuAbout,
                                    this.menuSuggest,
                                    this.menuItem1,
                                    this.menuFavoritter,
                                    this.menuItem3,
                                    this.menuUpdate,
                                    this.menuChannelInfo,
                                    this.menuSok,
                                    this.menuItem7,
                                    this.mnuSorterAlfabetisk,
                                    this.menuItem4,
                                    this.menuAvslutt});
            this.mnuMain.Popup += new System.EventHandler(this.mnuMain_Popup);
            // 
            // menuAbout
            // 
            this.menuAbout.Index = 0;
            this.menuAbout.Text = "Om Ardio...";
            this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // menuSuggest
            // 
            this.menuSuggest.Index = 1;
            this.menuSuggest.Text = "Foreslå radiokanal....";
            this.menuSuggest.Click += new System.EventHandler(this.menuSuggest_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // menuFavoritter
            // 
            this.menuFavoritter.Index = 3;
            this.menuFavoritter.Text = "Favoritter...";
            this.menuFavoritter.Click += new System.EventHandler(this.menuFavoritter_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 4;
            this.menuItem3.Text = "-";
            // 
            // menuUpdate
            // 
            this.menuUpdate.Index = 5;
            this.menuUpdate.Text = "Oppdater \"Spilles nå\"";
            this.menuUpdate.Enabled = false;
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuChannelInfo
            // 
            this.menuChannelInfo.Index = 6;
            this.menuChannelInfo.Text = "Vis kanalinformasjon...";
            this.menuChannelInfo.Enabled = false;
            this.menuChannelInfo.Click += new System.EventHandler(this.menuChannelInfo_Click);
            // 
            // menuSok
            // 
            this.menuSok.Index = 7;
            this.menuSok.Text = "Søk etter sangen...";
            this.menuSok.Enabled = false;
            this.menuSok.Click += new System.EventHandler(this.menuSok_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 8;
            this.menuItem7.Text = "-";
            // 
            // mnuSorterAlfabetisk
            // 
            this.mnuSorterAlfabetisk.Index = 9;
            this.mnuSorterAlfabetisk.Text = "Sorter alfabetisk";
            this.mnuSorterAlfabetisk.Click += new System.EventHandler(this.mnuSorterAlfabetisk_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 10;
            this.menuItem4.Text = "-";
            // 
            // menuAvslutt
            // 
            this.menuAvslutt.Index = 11;
            this.menuAvslutt.Text = "Avslutt";
            this.menuAvslutt.Click += new System.EventHandler(this.menuAvslutt_Click);
            // 
            // btnFavorites
            // 
            this.btnFavorites.Location = new System.Drawing.Point(12, 16);
            this.btnFavorites.Name = "btnFavorites";
            this.btnFavorites.Size = new System.Drawing.Size(35, 33);
            this.btnFavorites.TabIndex = 7;
            this.toolTip.SetToolTip(this.btnFavorites, "Favoritter");
            this.btnFavorites.UseVisualStyleBackColor = true;
            this.btnFavorites.Click += new System.EventHandler(this.btnFavorites_Click);
            // 
            // mnuFavorites
            // 
            this.mnuFavorites.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                    this.menuItemAddToFavorite});
            // 
            // menuItemAddToFavorite
            // 
            this.menuItemAddToFavorite.Index = 0;
            this.menuItemAddToFavorite.Text = "Legg til i favoritter";
            this.menuItemAddToFavorite.Click += new System.EventHandler(this.menuItemAddToFavorite_Click);
            // 
            // canArdioLogo
            // 
            this.canArdioLogo.Image = imgres.about;
            this.canArdioLogo.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.canArdioLogo.Location = new System.Drawing.Point(91, 12);
            this.canArdioLogo.Name = "canArdioLogo";
            this.canArdioLogo.Size = new System.Drawing.Size(100, 47);
            this.canArdioLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.canArdioLogo.TabIndex = 8;
            this.canArdioLogo.TabStop = false;
            this.canArdioLogo.Click += new System.EventHandler(this.canArdioLogo_Click);
            // 
            // frmArdio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 405);
            this.Controls.Add(this.canArdioLogo);
            this.Controls.Add(this.btnFavorites);
            this.Controls.Add(this.lstChannels);
            this.Controls.Add(this.bufferBar);
            this.Controls.Add(this.smallStatusText);
            this.Controls.Add(this.mainStatusText);
            this.Controls.Add(this.btnStop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(300, 443);
            this.Name = "frmArdio";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ardio";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmArdio_FormClosing);
            this.Load += new System.EventHandler(this.frmArdio_Load);
            this.Resize += new System.EventHandler(this.frmArdio_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.canArdioLogo)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
