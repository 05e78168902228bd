/*
 * Drives the main window: it fills the channel table, turns double-click, Enter and Space into
 * play and stop, and shows what is playing. A start goes through StartPlaying, optionally through
 * a sub-channel or favourites chooser, then StartPlayingExtended and PlayChannel. PlayChannel
 * stops the old stream, starts the new one and fetches the title. Two timers read the shared
 * player state: one polls every 500 ms to hide the buffer spinner, the other refreshes the title
 * every 45 seconds.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using Foundation;
using AppKit;
using System.Timers;

namespace Ardio.Windows
{
	[Register("ArdioWindowController")]
	public partial class ArdioWindowController : NSWindowController
	{
		StreamPlayer radioPlayer = new StreamPlayer();
		/// <summary>
		/// Set on each start and cleared by StopPlaying. The app delegate reads it to enable menu
		/// items, and FetchMeta reads it to detect a switch.
		/// </summary>
		public ChannelItem playingNow;
		/// <summary>
		/// The current song or status text, as shown in the small status field.
		/// </summary>
		public string playingNowString => smallStatusText.StringValue;
		Timer fetchMetaTimer = new Timer(45000);
		Timer bufferTimerController = new Timer(500);
		/// <summary>
		/// The last title shown for the current channel. It is reset on each start so that the
		/// first title does not notify.
		/// </summary>
		string lastMetaString = "";

		// Called when created from unmanaged code
		public ArdioWindowController(IntPtr handle) : base(handle)
		{

		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public ArdioWindowController(NSCoder coder) : base(coder)
		{
		}

		// Call to load from the XIB/NIB file
		public ArdioWindowController() : base("ArdioWindow")
		{
		}

		//strongly typed window accessor
		public new ArdioWindow Window
		{
			get
			{
				return (ArdioWindow)base.Window;
			}
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();

			CreateListboxContent();
			mainTable.DoubleClick += MainTable_DoubleClick;
			FavoriteController.CreateAddMenu(mainTable, false);

			mainStatusText.MouseClickedEvent += StatusText_MouseClickedEvent;
			smallStatusText.MouseClickedEvent += StatusText_MouseClickedEvent;

			// Both timers start disabled. PlayChannel and StartPlayingExtended turn them on, and
			// StopPlaying turns them off.
			fetchMetaTimer.Elapsed += (sender, e) => FetchMeta();
			fetchMetaTimer.AutoReset = true;
			fetchMetaTimer.Enabled = false;

			bufferTimerController.Elapsed += BufferTimerController_Elapsed;
			bufferTimerController.AutoReset = true;
			bufferTimerController.Enabled = false;
		}

		void StatusText_MouseClickedEvent(object sender, EventArgs e)
		{
			ShowChannelInfoWindow();
		}

		/// <summary>
		/// Enter plays and Space stops, only while the channel table has focus; a key released
		/// elsewhere is handed on. A dead key has no characters.
		/// </summary>
		public override void KeyUp(NSEvent theEvent)
		{
			char keyPressed = theEvent.Characters.FirstOrDefault();
			var firstResponder = Window.FirstResponder as NSTableView;

			if (firstResponder == mainTable)
			{
				if (keyPressed == Constants.ENTER_KEY)
				{
					StartPlaying((int)firstResponder.SelectedRow);
				}
				if (keyPressed == Constants.SPACE_KEY)
				{
					StopPlaying();
				}
			}
			else
				base.KeyUp(theEvent);
		}

		void BufferTimerController_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Timer callbacks run off the main thread, so the UI changes and the timer switch-off
			// are marshalled to it. The timer keeps ticking until the player reports Playing.
			if (radioPlayer.isPlaying)
			{
				InvokeOnMainThread(() =>
				{
					bufferSpinner.Hidden = true;
					bufferSpinner.StopAnimation(null);
					bufferTimerController.Enabled = false;
				});
			}
		}

		void MainTable_DoubleClick(object sender, EventArgs e)
		{
			nint i = ((NSTableView)sender).ClickedRow;
			StartPlaying((int)i);
		}

		void StartPlayingExtended(ChannelItem playingChannel)
		{
			// A chooser closed without a choice returns null, which leaves the current playback
			// running.
			if (playingChannel == null) return;
			SetPlayIcon(playingChannel);
			PlayChannel(playingChannel);
			btnStop.Hidden = false;
			fetchMetaTimer.Enabled = true;
		}

		void PlayChannel(ChannelItem channel)
		{
			//Radiofunksjonen:
			radioPlayer.StopPlayback();
			//vis at vi buffrer
			bufferSpinner.StartAnimation(null);
			bufferSpinner.Hidden = false;
			// The spinner shows before the stream starts, and the 500 ms timer hides it once the
			// player reaches Playing.
			bufferTimerController.Enabled = true;

			playingNow = channel;
			mainStatusText.StringValue = channel.mainHeader;
			smallStatusText.StringValue = "Laster...";
			// Cleared so that NotifyMacOS treats the first title from this channel as a baseline
			// rather than a change.
			lastMetaString = "";

			radioPlayer.PlayStream(channel.radioUrl);
			// An immediate fetch fills in the title now instead of after the first 45-second tick.
			FetchMeta();
		}

		partial void btnFavorites_click(NSObject sender)
		{
			OpenFavorites();
		}

		partial void statusText_click(NSObject sender)
		{
			ShowChannelInfoWindow();
		}

		public void OpenFavorites()
		{
			// FAVORITE_CHANNELS opens the chooser in favourites mode; the current channel is passed so
			// it can be offered for adding.
			var selChannel = SelectChannelWindow.SelectChannel(Constants.FAVORITE_CHANNELS, imgres.favs32, Window, playingNow);
			StartPlayingExtended(selChannel);
		}

		public void CreateListboxContent()
		{
			ChannelHelper.PopulateChannelLists();
			ChannelHelper.AppendChannelsToListbox(mainTable, -1);
			// Runs at load and after the sort toggle, and marks the playing row again after the
			// refill.
			if (playingNow != null)
				SetPlayIcon(playingNow);
		}

		partial void btnStop_click(NSObject sender)
		{
			StopPlaying();
		}

		void StartPlaying(int index)
		{
			if (index == -1)
				return;
			var selected = ((ListDataSource)mainTable.DataSource).DataSourceChannels[index];
			ChannelItem playingChannel = null;
			switch (selected.id)
			{
				// Grouped rows open a chooser for their sub-channels, showing the row's icon.
				// Every other row plays itself.
				case Constants.P5_CHANNELS:
					playingChannel = SelectChannelWindow.SelectChannel(Constants.P5_CHANNELS, selected.channelIcon, Window);
					break;
				case Constants.NRK_P1_CHANNELS:
					playingChannel = SelectChannelWindow.SelectChannel(Constants.NRK_P1_CHANNELS, selected.channelIcon, Window);
					break;
				default:
					playingChannel = selected;
					break;
			}
			StartPlayingExtended(playingChannel);
		}

		void StopPlaying()
		{
			ClearPlayIcons();
			mainStatusText.StringValue = "Radioavspilling er stoppet";
			smallStatusText.StringValue = "Vennligst velg en kanal fra listen";
			radioPlayer.StopPlayback();
			btnStop.Hidden = true;
			playingNow = null;
			mainTable.ReloadData();
			bufferTimerController.Enabled = false;
			bufferSpinner.StopAnimation(null);
			bufferSpinner.Hidden = true;
			fetchMetaTimer.Enabled = false;
		}

		public async void FetchMeta()
		{
			// A reply that comes after a switch or a stop is dropped.
			var requestedChannel = playingNow;
			// The stream URL is first resolved through redirects, and the metadata service gets
			// the final URL.
			var resultUrl = await AppHelper.GetFinalRedirectAsync(playingNow.radioUrl);

			string first = "<TOKEN_PREFIX_PLACEHOLDER>";
			string last = "<TOKEN_SUFFIX_PLACEHOLDER>";
			// The token is a hash of the final URL wrapped between two fixed strings. It is sent
			// with the URL as form fields.
			string radioHash = AppHelper.GenerateHash(first + resultUrl + last);

			var values = new Dictionary<string, string>
			{
				{ "url", resultUrl },
				{ "token", radioHash }
			};
			var content = new FormUrlEncodedContent(values);

			string result;
			try
			{
				var response = await AppHelper.restClient.PostAsync(Constants.ardioMetadataAPIurl, content);
				// An error status has no title in its body, so it counts as an empty answer.
				result = response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync() : "";
				// A reference check against the channel captured at entry, made after both awaits.
				if (requestedChannel != playingNow)
					return;
				if (result != "")
				{
					InvokeOnMainThread(() =>
					{
						smallStatusText.StringValue = result;
						NotifyMacOS(result);
					});
				}
				else
					InvokeOnMainThread(() =>
					{
						smallStatusText.StringValue = "Kanalinfo ikke tilgjengelig";
					});
			}
			catch (Exception)
			{
				// Any exception from the POST or the body read stops playback and reports a
				// network error on the main thread.
				InvokeOnMainThread(() =>
				{
					StopPlaying();
					AppHelper.SimpleAlert("Feil ved nettverkstilkoblingen.", "En feil oppstod", NSAlertStyle.Critical, Window);
				});
			}
		}

		void NotifyMacOS(string notificationText)
		{
			// Notifies only when notifications are on, the title changed and a previous title
			// exists. For example, titles A, A, B give one notification, for B.
			if (Settings.prefsObject.PREF_SHOWNOTIF &&
				lastMetaString != notificationText && lastMetaString != "")
				AppHelper.ShowNotification(playingNow.mainHeader, notificationText);
			lastMetaString = notificationText;
		}

		public void ShowChannelInfoWindow(bool expandedInfo = false)
		{
			if (playingNow != null)
			{
				var alert = new NSAlert();
				var selected = playingNow;
				alert.MessageText = mainStatusText.StringValue;
				alert.InformativeText = smallStatusText.StringValue;
				alert.AddButton("Lukk");
				alert.AddButton("Søk etter sangen");
				// The menu asks for the expanded form with company info and the stream URL; a
				// click on the status text shows only the titles.
				if (expandedInfo)
					alert.InformativeText += "\n\nBedriftsinfo:\n" + selected.legalInfo + "\n\nURL:\n" + selected.radioUrl;
				// If reading the icon throws, the alert keeps its default icon.
				try
				{
					alert.Icon = selected.channelIcon.Picture;
				}
				catch (Exception)
				{
				}

				var runAlert = alert.RunSheetModal(Window);
				// 1001 is the second button, which searches for the song.
				if (runAlert == 1001)
				{
					AppHelper.GoogleSearch(smallStatusText.StringValue);
				}
			}
		}

		void ClearPlayIcons()
		{
			foreach (var item in ((ListDataSource)mainTable.DataSource).DataSourceChannels)
			{
				item.iconVisible = false;
			}
		}

		void SetPlayIcon(ChannelItem item)
		{
			ClearPlayIcons();
			foreach (var channel in ((ListDataSource)mainTable.DataSource).DataSourceChannels)
			{
				// Matched by id rather than by reference, so a channel picked in a chooser marks
				// the main-list row with the same id.
				if (channel.id == item.id)
				{
					channel.iconVisible = true;
					mainTable.ReloadData();
				}
			}
		}
	}
}
