using Foundation;
using AppKit;

namespace Ardio.Windows
{
	[Register("CustomCellView")]
	public partial class CustomCellView : NSTableCellView
	{
		#region Constructors

		// Called when created from unmanaged code
		public CustomCellView(System.IntPtr handle) : base(handle)
		{
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public CustomCellView(NSCoder coder) : base(coder)
		{
		}

		/// <summary>
		/// Parameterless constructor for creating the cell in code.
		/// </summary>
		public CustomCellView()
		{
		}

		#endregion
	}
}
