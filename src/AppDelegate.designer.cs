using Foundation;

namespace Ardio
{
	partial class AppDelegate
	{
		[Outlet]
		AppKit.NSMenuItem menuShowNotification { get; set; }

		[Outlet]
		AppKit.NSMenuItem menuSort { get; set; }

		[Action("menuAbout_click:")]
		partial void menuAbout_click(Foundation.NSObject sender);

		[Action("menuChannelInfo_click:")]
		partial void menuChannelInfo_click(Foundation.NSObject sender);

		[Action("menuCloseWindow_click:")]
		partial void menuCloseWindow_click(Foundation.NSObject sender);

		[Action("menuFavoritter_Click:")]
		partial void menuFavoritter_Click(Foundation.NSObject sender);

		[Action("menuShowNotification_click:")]
		partial void menuShowNotification_click(Foundation.NSObject sender);

		[Action("menuSok_click:")]
		partial void menuSok_click(Foundation.NSObject sender);

		[Action("menuSort_click:")]
		partial void menuSort_click(Foundation.NSObject sender);

		[Action("menuSuggest_click:")]
		partial void menuSuggest_click(Foundation.NSObject sender);

		[Action("menuUpdate_click:")]
		partial void menuUpdate_click(Foundation.NSObject sender);

		void ReleaseDesignerOutlets()
		{
			if (menuShowNotification != null)
			{
				menuShowNotification.Dispose();
				menuShowNotification = null;
			}

			if (menuSort != null)
			{
				menuSort.Dispose();
				menuSort = null;
			}
		}
	}
}
