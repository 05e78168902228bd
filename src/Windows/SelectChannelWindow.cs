/*
 * A modal channel chooser shown as a sheet over a parent window. SelectChannel builds it, blocks
 * until it closes, and returns the chosen channel or null.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Ardio.Windows
{
	[Register("SelectChannelWindow")]
	public class SelectChannelWindow : NSWindow
	{
		// Called when created from unmanaged code
		public SelectChannelWindow(IntPtr handle) : base(handle)
		{
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public SelectChannelWindow(NSCoder coder) : base(coder)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			WillClose += Handle_WillClose;
		}

		void Handle_WillClose(object sender, EventArgs e)
		{
			// Every close, by a choice or by cancelling, ends the modal loop that SelectChannel is
			// blocked in.
			NSApplication.SharedApplication.StopModal();
		}

		public static ChannelItem SelectChannel(int subChannelType, Bitmap icon, NSWindow parent, ChannelItem currentChannel = null)
		{
			var chanCon = new SelectChannelWindowController();
			// dialogType must be set before LoadWindow, because the controller's AwakeFromNib
			// reads it to choose between CreateAddMenu and CreateRemoveMenu.
			chanCon.dialogType = subChannelType;
			chanCon.LoadWindow();
			chanCon.logoCanvas.Image = icon.Picture;
			ChannelHelper.AppendChannelsToListbox(chanCon.ChannelsTable, subChannelType);
			if (subChannelType == Constants.FAVORITE_CHANNELS)
			{
				chanCon.lblVelgKanal.StringValue = "Favoritter";
				// The add button appears only for a playing channel that is not already a
				// favourite.
				if (currentChannel != null && !FavoriteController.IsFavorite(currentChannel))
				{
					chanCon.btnAddCurrentChannel.Hidden = false;
					chanCon.channelToAdd = currentChannel;
				}
				var frame = chanCon.Window.Frame;
				frame.Size = new CGSize(frame.Size.Width, Settings.prefsObject.PREF_FAVORITEHEIGHT);
				chanCon.Window.SetFrame(frame, true);
			}
			NSApplication.SharedApplication.BeginSheet(chanCon.Window, parent);
			// Blocks here until Handle_WillClose stops the modal session; selectedChannel stays
			// null if the window was cancelled.
			NSApplication.SharedApplication.RunModalForWindow(chanCon.Window);
			NSApplication.SharedApplication.EndSheet(chanCon.Window);
			return chanCon.selectedChannel;
		}
	}
}
