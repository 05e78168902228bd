/*
 * Reads and sets a menu item's check mark as a bool; any state other than On reads as false.
 */
using AppKit;

namespace Ardio
{
	public static class Extensions
	{
		public static bool Checked(this NSMenuItem item)
		{
			return item.State == NSCellStateValue.On;
		}

		public static void Checked(this NSMenuItem item, bool state)
		{
			item.State = state ? NSCellStateValue.On : NSCellStateValue.Off;
		}
	}
}
