/*
 * Shows a modal list of radio channels of one type and returns the channel the user picks, or null
 * if the dialog closes without a choice. SelectChannel builds the form, fills the owner-drawn list
 * through ChannelHelper, stores the type in dialogType and then blocks in ShowDialog. The draw,
 * key, mouse and menu handlers all branch on that stored type. In the favourites type, rows show
 * each channel's icon and entries can be added or removed through FavoriteController, with the
 * list reloaded after each change. The favourites window height is also restored from the
 * preferences object and saved back to it.
 */
namespace Ardio
{
    using Ardio.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class frmSelectChannel : Form
    {
        /// <summary>
        /// Set only by ChannelSelected just before closing; stays null when the dialog is
        /// cancelled, and SelectChannel returns it as is.
        /// </summary>
        private ChannelItem selectedChannel;
        /// <summary>
        /// Channel type passed to SelectChannel; equals Constants.FAVORITE_CHANNELS for the
        /// favourites dialog.
        /// </summary>
        private int dialogType;
        /// <summary>
        /// Playing channel offered by btnAddCurrentChannel; set only when it is not yet a
        /// favourite.
        /// </summary>
        private ChannelItem channelToAdd;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox lstChannels;
        private System.Windows.Forms.Label lblVelgKanal;
        private System.Windows.Forms.Button btnCancel;
        private SuperPicture logoCanvas;
        private System.Windows.Forms.ContextMenu mnuFavorites;
        private System.Windows.Forms.MenuItem menuAddFavorite;
        private System.Windows.Forms.MenuItem menuRemoveFavorite;
        private System.Windows.Forms.Button btnAddCurrentChannel;

        public frmSelectChannel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Load fires inside ShowDialog, so SelectChannel has already filled the list when this
        /// runs.
        /// </summary>
        private void frmSelectChannel_Load(object sender, EventArgs e) 
        {
            ChannelHelper.PrepareListbox(this.lstChannels);

            // Starting one pixel left and reaching one pixel past the right edge pushes the list's
            // side borders out of view; with a client width of 323 the list spans -1 to 324, and
            // the left/right anchor keeps that stretch on resize.
            this.lstChannels.Left = -1;
            this.lstChannels.Width = this.ClientSize.Width + 2;
        }

        private void lstChannels_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ChannelSelected();
        }

        // Tegner actual listboks
        private void lstChannels_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Any exception while painting a row, such as from an index of -1 on an empty list, is
            // swallowed here.
            try {
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                ChannelItem itemData = (ChannelItem)this.lstChannels.Items[e.Index]; // Get itemData from item in listview
                int left = e.Bounds.Left; // Get left and top offset for later use when drawing...
                int top = e.Bounds.Top;

                Brush mainHeaderBrush = Brushes.Black;
                Brush subHeaderBrush = new SolidBrush(ColorTranslator.FromHtml("#909090"));
                bool itemIsSelected = false;

                // DrawItemState is a flag set, so the Selected bit is masked out rather than
                // comparing the whole state.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    mainHeaderBrush = Brushes.White; // If the selected item, set brush to white for contrast when drawing
                    subHeaderBrush.Dispose();
                    subHeaderBrush = Brushes.White; 
                    itemIsSelected = true;
                }

                e.DrawBackground();

                // Bakgrunn odde linjer
                if (e.Index % 2 != 0 && !itemIsSelected)
                {
                    // Odd-indexed rows get a light stripe, except the selected row, which keeps
                    // the highlight from DrawBackground.
                    using (Brush stripe = new SolidBrush(ColorTranslator.FromHtml("#F5F5F5")))
                        e.Graphics.FillRectangle(stripe, e.Bounds);
                }

                // Normal-DPI layout: in the favourites dialog a 32-pixel icon drawn at left+5 ends
                // at left+37, so the text starts at left+42.
                int iconSize = 32;
                int mainHeaderPosY = top + 5;
                int subHeaderPosY = top + 21;
                int textPosX;

                // FAVORITE_CHANNELS marks the favourites dialog. SelectChannel stores it here, and
                // the same value is passed to AppendChannelsToListbox to reload the favourites.
                if (this.dialogType == Constants.FAVORITE_CHANNELS) { 
                    // Favoritt, shift tekst til høyre pga ikon
                    textPosX = left + 42;
                } else {
                    // Ikke favoritt, tekst begynner lengst til venstre
                    textPosX = left + 10;
                }

                // High DPI
                if (AppHelper.IsHighDPI())
                {
                    // High DPI enlarges the row: a 48-pixel icon from left+5 ends at left+53, so
                    // the text moves to left+57 and the second line drops to top+29.
                    iconSize = 48;
                    mainHeaderPosY = top + 7;
                    subHeaderPosY = top + 29;

                    if (this.dialogType == Constants.FAVORITE_CHANNELS) { 
                        // Favoritt, shift tekst til høyre pga ikon
                        textPosX = left + 57;
                    } else {
                        // Ikke favoritt, tekst begynner lengst til venstre
                        textPosX = left + 15;
                    }
                }

                // Ikon for favoritter
                if (this.dialogType == Constants.FAVORITE_CHANNELS) { 
                    e.Graphics.DrawImage(itemData.channelIcon, left + 5, top + 4, iconSize, iconSize);
                }

                // Main and subline
                e.Graphics.DrawString(itemData.mainHeader, Control.DefaultFont, mainHeaderBrush, textPosX, mainHeaderPosY);
                e.Graphics.DrawString(itemData.subHeader, Control.DefaultFont, subHeaderBrush, textPosX, subHeaderPosY);
                // The grey brush was made here; the white one of a selected row is shared.
                if (!itemIsSelected) subHeaderBrush.Dispose();
            } catch (Exception) { }
        }

        private void lstChannels_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ChannelSelected();
            }

            // Slett favoritt
            if (this.dialogType == Constants.FAVORITE_CHANNELS && e.KeyCode == Keys.Delete)
            {
                // Delete removes the selected entry only in the favourites dialog; in other
                // dialogs this handler ignores the key.
                this.RemoveFavoriteChannel();
            }

        }

        /// <summary>
        /// Height is stored only for favourites, so SelectChannel can restore it next time; the
        /// width is fixed because the minimum and maximum widths are both 339.
        /// </summary>
        private void frmSelectChannel_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.dialogType == Constants.FAVORITE_CHANNELS) { 
                Settings.prefsObject.PREF_FAVORITEHEIGHT = this.Height;
            }

            // The form is disposed here, yet SelectChannel still reads selectedChannel afterward;
            // reading a plain field after Dispose still works.
            this.Dispose();
        }

        // Velg item til høyre, og creat kontekstmeny for favoritter ved klikk
        private void lstChannels_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) { 

                // IndexFromPoint returns -1 when the click misses every item, and then no menu
                // appears.
                int index = lstChannels.IndexFromPoint(e.Location);
                if (index >= 0) { 

                    // Selecting the clicked row first makes the menu handlers act on it through
                    // SelectedItem.
                    this.lstChannels.SelectedIndex = index;

                    // Each dialog shows only the menu action that fits its type: remove in
                    // favourites, add elsewhere.
                    if (this.dialogType == Constants.FAVORITE_CHANNELS) { 
                        this.menuAddFavorite.Visible = false;
                    } else { 
                            this.menuRemoveFavorite.Visible = false;
                    }

                    this.mnuFavorites.Show(this.lstChannels, e.Location);
                }
            }
        }

        private void menuAddFavorite_Click(object sender, EventArgs e)
        {
            FavoriteController.AddFavorite((ChannelItem)this.lstChannels.SelectedItem);
        }

        private void menuRemoveFavorite_Click(object sender, EventArgs e)
        {
            this.RemoveFavoriteChannel();
        }

        private void btnAddCurrentChannel_Click(object sender, EventArgs e)
        {       
            // After adding, the list is reloaded with favourites and the button is hidden, so the
            // same channel can't be added twice.
            FavoriteController.AddFavorite(this.channelToAdd);

            ChannelHelper.AppendChannelsToListbox(this.lstChannels, Constants.FAVORITE_CHANNELS);

            this.btnAddCurrentChannel.Visible = false;
        }

        // Channel was selected
        private void ChannelSelected()
        {
            // Enter or a double-click with nothing selected leaves the dialog open.
            if (this.lstChannels.SelectedIndex != -1)
            { 
                this.selectedChannel = (ChannelItem)this.lstChannels.SelectedItem;
                Close();
            }
        }

        // Remove favorite channel and refresh list
        private void RemoveFavoriteChannel()
        {
            // Any exception from the removal or the reload is swallowed, and the dialog stays
            // open.
            try { 
                FavoriteController.RemoveFavorite((ChannelItem)this.lstChannels.SelectedItem);
                ChannelHelper.AppendChannelsToListbox(this.lstChannels, Constants.FAVORITE_CHANNELS);
                this.lstChannels.Refresh();
            } catch (Exception) { }
        }

        public static ChannelItem SelectChannel(int subChannelType, Bitmap icon, Form parent, ChannelItem currentChannel = null)
        {
            frmSelectChannel frm = new frmSelectChannel();

            // Items are loaded before dialogType is set; rows are only drawn once the dialog is
            // shown, so drawing sees the type.
            ChannelHelper.AppendChannelsToListbox(frm.lstChannels, subChannelType);

            frm.logoCanvas.Image = icon;
            frm.dialogType = subChannelType;

            if (subChannelType == Constants.FAVORITE_CHANNELS) // Favoritter
            { 
                frm.lblVelgKanal.Text = "Favoritter";

                // The add button appears only when a playing channel is passed in and it is not
                // already a favourite.
                if (currentChannel != null && !FavoriteController.IsFavorite(currentChannel)) {
                    frm.btnAddCurrentChannel.Visible = true;
                    frm.channelToAdd = currentChannel;
                }

                frm.Height = Settings.prefsObject.PREF_FAVORITEHEIGHT;
            }
            
            // ShowDialog blocks until Close in ChannelSelected or the Lukk button; that button is
            // also the CancelButton, so Escape closes with no selection.
            frm.ShowDialog(parent);
            return frm.selectedChannel;
        }
        /// <summary>
        /// components is never assigned in this form, so only base.Dispose does work here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            { 
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OwnerDrawFixed makes lstChannels_DrawItem paint every row at one fixed height;
        /// btnAddCurrentChannel starts hidden until SelectChannel shows it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstChannels = new System.Windows.Forms.ListBox();
            this.lblVelgKanal = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.mnuFavorites = new System.Windows.Forms.ContextMenu();
            this.menuAddFavorite = new System.Windows.Forms.MenuItem();
            this.menuRemoveFavorite = new System.Windows.Forms.MenuItem();
            this.btnAddCurrentChannel = new System.Windows.Forms.Button();
            this.logoCanvas = new Ardio.SuperPicture();
            ((System.ComponentModel.ISupportInitialize)(this.logoCanvas)).BeginInit();
            this.SuspendLayout();
            // 
            // lstChannels
            // 
            this.lstChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstChannels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstChannels.FormattingEnabled = true;
            this.lstChannels.IntegralHeight = false;
            this.lstChannels.Location = new System.Drawing.Point(40, 58);
            this.lstChannels.Name = "lstChannels";
            this.lstChannels.Size = new System.Drawing.Size(158, 263);
            this.lstChannels.TabIndex = 0;
            this.lstChannels.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstChannels_DrawItem);
            this.lstChannels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lstChannels_KeyDown);
            this.lstChannels.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstChannels_MouseDoubleClick);
            this.lstChannels.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstChannels_MouseUp);
            // 
            // lblVelgKanal
            // 
            this.lblVelgKanal.AutoSize = true;
            this.lblVelgKanal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVelgKanal.Location = new System.Drawing.Point(50, 22);
            this.lblVelgKanal.Name = "lblVelgKanal";
            this.lblVelgKanal.Size = new System.Drawing.Size(125, 15);
            this.lblVelgKanal.TabIndex = 1;
            this.lblVelgKanal.Text = "Velg en lokalkanal";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(236, 332);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Lukk";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // mnuFavorites
            // 
            this.mnuFavorites.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuAddFavorite,
            this.menuRemoveFavorite});
            // 
            // menuAddFavorite
            // 
            this.menuAddFavorite.Index = 0;
            this.menuAddFavorite.Text = "Legg til i favoritter";
            this.menuAddFavorite.Click += new System.EventHandler(this.menuAddFavorite_Click);
            // 
            // menuRemoveFavorite
            // 
            this.menuRemoveFavorite.Index = 1;
            this.menuRemoveFavorite.Text = "Fjern favoritt";
            this.menuRemoveFavorite.Click += new System.EventHandler(this.menuRemoveFavorite_Click);
            // 
            // btnAddCurrentChannel
            // 
            this.btnAddCurrentChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddCurrentChannel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddCurrentChannel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddCurrentChannel.Location = new System.Drawing.Point(12, 332);
            this.btnAddCurrentChannel.Name = "btnAddCurrentChannel";
            this.btnAddCurrentChannel.Size = new System.Drawing.Size(163, 25);
            this.btnAddCurrentChannel.TabIndex = 2;
            this.btnAddCurrentChannel.Text = "Legg til kanal som spilles";
            this.btnAddCurrentChannel.UseVisualStyleBackColor = true;
            this.btnAddCurrentChannel.Visible = false;
            this.btnAddCurrentChannel.Click += new System.EventHandler(this.btnAddCurrentChannel_Click);
            // 
            // logoCanvas
            // 
            this.logoCanvas.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this.logoCanvas.Location = new System.Drawing.Point(12, 12);
            this.logoCanvas.Name = "logoCanvas";
            this.logoCanvas.Size = new System.Drawing.Size(32, 32);
            this.logoCanvas.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.logoCanvas.TabIndex = 4;
            this.logoCanvas.TabStop = false;
            // 
            // frmSelectChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(323, 369);
            this.Controls.Add(this.btnAddCurrentChannel);
            this.Controls.Add(this.logoCanvas);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblVelgKanal);
            this.Controls.Add(this.lstChannels);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(339, 5000);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(339, 407);
            this.Name = "frmSelectChannel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Velg kanal";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelectChannel_FormClosing);
            this.Load += new System.EventHandler(this.frmSelectChannel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.logoCanvas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
