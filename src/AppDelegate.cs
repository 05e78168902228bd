/*
 * Starts the app's main window controller after loading settings and sends menu commands to that
 * controller or to the settings. At launch the check marks on the sort and notification items show
 * the saved prefs, and each toggle writes its new value back. Items that need a channel are
 * enabled only while one is playing.
 */
using System;
using AppKit;
using Foundation;
using System.Diagnostics;

namespace Ardio
{
	[Register("AppDelegate")]
	public partial class AppDelegate : NSApplicationDelegate
	{
		Windows.ArdioWindowController ardioWinCtl;


		public AppDelegate()
		{
		}

		public override void DidFinishLaunching(NSNotification notification)
		{
			// Settings must load first, because the window's nib setup reads the saved frame and
			// the first-start flag from the prefs.
			Settings.LoadSettings();
			ardioWinCtl = new Windows.ArdioWindowController();
			ardioWinCtl.Window.MakeKeyAndOrderFront(this);

			menuSort.Checked(Settings.prefsObject.PREF_SORTBYALPHA);
			menuShowNotification.Checked(Settings.prefsObject.PREF_SHOWNOTIF);
		}

		/// <summary>
		/// Quitting closes the window, so that its delegate's WillClose keeps the frame and saves
		/// the prefs.
		/// </summary>
		public override void WillTerminate(NSNotification notification)
		{
			ardioWinCtl.Window.Close();
		}

		/// <summary>
		/// The info, search and update items need a playing channel. Every other item stays
		/// enabled.
		/// </summary>
		[Action("validateMenuItem:")]
		public bool ValidateMenuItem(NSMenuItem item)
		{
			switch (item.Identifier)
			{
				case "menuChannelInfo":
				case "menuSok":
				case "menuUpdate":
					return ardioWinCtl.playingNow != null;
			}
			return true;
		}



		partial void menuAbout_click(NSObject sender)
		{
			NSAlert alert = new NSAlert();
			alert.AddButton("Lukk");
			alert.AddButton("Ardios nettsted");
			alert.AddButton("Foreslå radiokanal");
			alert.InformativeText = "Norges enkleste nettradio\n\nDesignet og utviklet av Ola Nordmann.\n© Kopibeskyttet 2016-2019\n\nAlle radiokanaler er kopibeskyttet av sine eiere/utgivere. Ola Nordmann er ikke ansvarlig for noe av det som blir formidlet via disse kanalene.";
			alert.MessageText = "Om Ardio v." + AppHelper.VersionNo;
			// NSAlert numbers its buttons from 1000 in the order they were added. So 1001 is the
			// website button, 1002 the suggestion button, and Lukk (1000) does nothing.
			nint runAlert = alert.RunModal();
			if (runAlert == 1001)
			{
				Process.Start(Constants.ardioWebpage);
			}
			else if (runAlert == 1002)
			{
				Process.Start(Constants.ardioSuggestUrl);
			}
		}

		partial void menuChannelInfo_click(NSObject sender)
		{
			ardioWinCtl.ShowChannelInfoWindow(true);
		}

		partial void menuCloseWindow_click(NSObject sender)
		{
			// Hides the app instead of closing it, the same as the window's close button.
			NSApplication.SharedApplication.Hide(sender);
		}

		partial void menuFavoritter_Click(NSObject sender)
		{
			ardioWinCtl.OpenFavorites();
		}

		partial void menuShowNotification_click(NSObject sender)
		{
			menuShowNotification.Checked(!menuShowNotification.Checked());
			Settings.prefsObject.PREF_SHOWNOTIF = menuShowNotification.Checked();
		}

		partial void menuSok_click(NSObject sender)
		{
			AppHelper.GoogleSearch(ardioWinCtl.playingNowString);
		}

		partial void menuSort_click(NSObject sender)
		{
			// The new value is stored before the channel list is refilled, so the refill runs with
			// the updated setting in place.
			menuSort.Checked(!menuSort.Checked());
			Settings.prefsObject.PREF_SORTBYALPHA = menuSort.Checked();
			ardioWinCtl.CreateListboxContent();
		}

		partial void menuSuggest_click(NSObject sender)
		{
			Process.Start(Constants.ardioSuggestUrl);
		}

		partial void menuUpdate_click(NSObject sender)
		{
			ardioWinCtl.FetchMeta();
		}
	}
}
