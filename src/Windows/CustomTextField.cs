/*
 * A text field that raises MouseClickedEvent on each mouse-down, after the normal handling, so the
 * main window can open channel info.
 */
using System;
using Foundation;
using AppKit;

namespace Ardio.Windows
{
	[Register("CustomTextField")]
	public partial class CustomTextField : NSTextField
	{
		public event EventHandler MouseClickedEvent;

		public CustomTextField(IntPtr handle) : base(handle)
		{
		}

		public override void MouseDown(NSEvent theEvent)
		{
			base.MouseDown(theEvent);
			MouseClicked();
		}

		public void MouseClicked()
		{
			MouseClickedEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
