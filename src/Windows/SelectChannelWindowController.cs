/*
 * Handles the chooser's table and buttons. A double-click or Enter stores the chosen row's channel
 * and closes the window, and Cancel closes without a choice. In favourites mode Delete or
 * Backspace removes the selected favourite, the add button adds the playing channel, and Cancel
 * keeps the window height for next time.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Ardio.Windows
{
	[Register("SelectChannelWindowController")]
	public partial class SelectChannelWindowController : NSWindowController
	{
		/// <summary>
		/// Null until a row is chosen. SelectChannel returns it after the window closes.
		/// </summary>
		public ChannelItem selectedChannel;
		public int dialogType;
		/// <summary>
		/// The playing channel offered by the add button, set only in favourites mode.
		/// </summary>
		public ChannelItem channelToAdd;

		// Called when created from unmanaged code
		public SelectChannelWindowController(IntPtr handle) : base(handle)
		{
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public SelectChannelWindowController(NSCoder coder) : base(coder)
		{
		}

		// Call to load from the XIB/NIB file
		public SelectChannelWindowController() : base("SelectChannelWindow")
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			ChannelsTable.DoubleClick += ChannelsTable_DoubleClick;
			if (dialogType != Constants.FAVORITE_CHANNELS)
				FavoriteController.CreateAddMenu(ChannelsTable, true);
			else
				FavoriteController.CreateRemoveMenu(ChannelsTable);
		}

		//strongly typed window accessor
		public new SelectChannelWindow Window
		{
			get
			{
				return (SelectChannelWindow)base.Window;
			}
		}

		partial void btnAddCurrentChannel_click(NSObject sender)
		{
			FavoriteController.AddFavorite(channelToAdd);
			ChannelHelper.AppendChannelsToListbox(ChannelsTable, Constants.FAVORITE_CHANNELS);
			// The button hides after one add, because the channel is now a favourite.
			btnAddCurrentChannel.Hidden = true;
		}

		partial void btnCancel_click(NSObject sender)
		{
			// The height is saved only on Cancel; closing by choosing a channel leaves the stored
			// height unchanged.
			if (dialogType == Constants.FAVORITE_CHANNELS)
				Settings.prefsObject.PREF_FAVORITEHEIGHT = (int)Window.Frame.Height;
			Window.Close();
		}

		public override void KeyDown(NSEvent theEvent)
		{
			// A dead key has no characters, and the first responder may be the window or a button.
			char keyPressed = theEvent.Characters.FirstOrDefault();
			var firstResponder = Window.FirstResponder as NSTableView;

			if (firstResponder == ChannelsTable)
			{
				if (keyPressed == Constants.ENTER_KEY)
				{
					ChannelSelected((int)firstResponder.SelectedRow);
				}
				else if (dialogType == Constants.FAVORITE_CHANNELS && (keyPressed == Constants.BACKSPACE_KEY || keyPressed == Constants.DELETE_KEY))
				{
					var indexToRemove = (int)firstResponder.SelectedRow;
					// Nothing is removed without a selection, and the list is refilled right after
					// a removal.
					if (indexToRemove != -1)
					{
						var itemToRemove = ((ListDataSource)firstResponder.DataSource).DataSourceChannels[indexToRemove];
						FavoriteController.RemoveFavorite(itemToRemove);
						ChannelHelper.AppendChannelsToListbox(firstResponder, Constants.FAVORITE_CHANNELS);
					}
				}
			}
			// The key is always passed on after it is handled here.
			base.KeyDown(theEvent);
		}

		void ChannelsTable_DoubleClick(object sender, EventArgs e)
		{
			nint i = ((NSTableView)sender).ClickedRow;
			ChannelSelected((int)i);
		}

		void ChannelSelected(int index)
		{
			// ClickedRow is -1 when the double-click lands outside any row.
			if (index != -1)
			{
				selectedChannel = ((ListDataSource)ChannelsTable.DataSource).DataSourceChannels[index];
				Close();
			}
		}
	}
}
