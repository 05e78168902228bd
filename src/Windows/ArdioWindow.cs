/*
 * The main window restores its saved frame from the prefs when loaded from the nib, shows a
 * one-time welcome on first start and starts an update check. Its delegate turns the close button
 * into hiding the app. When the window really closes, the delegate stores the frame and saves the
 * settings.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Ardio.Windows
{
	[Register("ArdioWindow")]
	public class ArdioWindow : NSWindow
	{
		// Called when created from unmanaged code
		public ArdioWindow(IntPtr handle) : base(handle)
		{
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public ArdioWindow(NSCoder coder) : base(coder)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();

			Delegate = new ArdioWindowDelegate();

			// A saved top of -10 leaves the nib's frame in place; otherwise the size and origin
			// come from the prefs.
			if (Settings.prefsObject.PREF_WINDOWTOP != -10)
			{
				var frame = Frame;
				frame.Size = new CGSize((float)Settings.prefsObject.PREF_WINDOWWIDTH, (float)Settings.prefsObject.PREF_WINDOWHEIGHT);
				frame.Y = Settings.prefsObject.PREF_WINDOWTOP;
				frame.X = Settings.prefsObject.PREF_WINDOWLEFT;
				SetFrame(frame, true);
			}
			if (Settings.prefsObject.PREF_FIRSTSTART)
				FirstStart();

			AppHelper.CheckForUpdate(this);
		}

		void FirstStart()
		{
			string message = "Velkommen til Ardio, norges enkleste nettradio for macOS! Ardio er laget for å gi deg rask og enkel tilgang til norsk radio via internett. \nHvis du bruker Ardio via mobilnettet, kan ekstra kostnader følge. Pass derfor alltid på hvor mye datatrafikk som er inkludert i ditt abonnement, og hva en eventuell overstigelse vil koste.\n\nDersom du savner en radiokanal, eller har tips og tilbakemeldinger til appen, gå inn på hovedmenyen og velg \"Om Ardio\". Her vil du finne kontaktinformasjon.\n\nLykke til med bruken av Ardio!";
			var messagebox = new NSAlert
			{
				MessageText = "Velkommen til Ardio",
				InformativeText = message
			};
			messagebox.RunModal();
			// The flag changes only in memory here. It reaches disk when WillClose saves the
			// settings.
			Settings.prefsObject.PREF_FIRSTSTART = false;
		}
	}

	class ArdioWindowDelegate : NSWindowDelegate
	{
		[Export("windowShouldClose:")]
		public override bool WindowShouldClose(NSObject sender)
		{
			// Returning false keeps the window open, so only a direct Close, as at quit, reaches
			// WillClose.
			NSApplication.SharedApplication.Hide(sender);
			return false;
		}

		[Export("windowWillClose:")]
		public override void WillClose(NSNotification notification)
		{
			// Frame values are truncated to whole points before they are stored.
			var frame = (notification.Object as NSWindow).Frame;
			Settings.prefsObject.PREF_WINDOWWIDTH = (int)frame.Size.Width;
			Settings.prefsObject.PREF_WINDOWHEIGHT = (int)frame.Size.Height;
			Settings.prefsObject.PREF_WINDOWTOP = (int)frame.Y;
			Settings.prefsObject.PREF_WINDOWLEFT = (int)frame.X;
			Settings.SaveSettings();
		}
	}
}
