using Foundation;

namespace Ardio.Windows
{
	partial class SelectChannelWindowController
	{
		[Outlet]
		public AppKit.NSButton btnAddCurrentChannel { get; set; }

		[Outlet]
		public AppKit.NSTableView ChannelsTable { get; set; }

		[Outlet]
		public AppKit.NSTextField lblVelgKanal { get; set; }

		[Outlet]
		public AppKit.NSImageView logoCanvas { get; set; }

		[Action("btnAddCurrentChannel_click:")]
		partial void btnAddCurrentChannel_click(Foundation.NSObject sender);

		[Action("btnCancel_click:")]
		partial void btnCancel_click(Foundation.NSObject sender);

		void ReleaseDesignerOutlets()
		{
		}
	}
}
