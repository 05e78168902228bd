using Foundation;

namespace Ardio.Windows
{
	partial class CustomCellView
	{
		[Outlet]
		public AppKit.NSTextField txtHeader { get; set; }

		[Outlet]
		public AppKit.NSTextField txtSubheader { get; set; }

		[Outlet]
		public AppKit.NSImageView imgLogo { get; set; }

		[Outlet]
		public AppKit.NSImageView imgPlaying { get; set; }

		void ReleaseDesignerOutlets()
		{
			if (imgPlaying != null)
			{
				imgPlaying.Dispose();
				imgPlaying = null;
			}

			if (imgLogo != null)
			{
				imgLogo.Dispose();
				imgLogo = null;
			}
		}
	}
}
