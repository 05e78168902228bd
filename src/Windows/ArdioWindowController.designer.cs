using Foundation;

namespace Ardio.Windows
{
	partial class ArdioWindowController
	{
		[Outlet]
		AppKit.NSButton btnStop { get; set; }

		[Outlet]
		AppKit.NSProgressIndicator bufferSpinner { get; set; }

		[Outlet]
		Ardio.Windows.CustomTextField mainStatusText { get; set; }

		[Outlet]
		AppKit.NSTableView mainTable { get; set; }

		[Outlet]
		Ardio.Windows.CustomTextField smallStatusText { get; set; }

		[Action("btnFavorites_click:")]
		partial void btnFavorites_click(Foundation.NSObject sender);

		[Action("btnStop_click:")]
		partial void btnStop_click(Foundation.NSObject sender);

		[Action("statusText_click:")]
		partial void statusText_click(Foundation.NSObject sender);

		void ReleaseDesignerOutlets()
		{
			if (btnStop != null)
			{
				btnStop.Dispose();
				btnStop = null;
			}

			if (bufferSpinner != null)
			{
				bufferSpinner.Dispose();
				bufferSpinner = null;
			}

			if (mainStatusText != null)
			{
				mainStatusText.Dispose();
				mainStatusText = null;
			}

			if (mainTable != null)
			{
				mainTable.Dispose();
				mainTable = null;
			}

			if (smallStatusText != null)
			{
				smallStatusText.Dispose();
				smallStatusText = null;
			}
		}
	}
}
