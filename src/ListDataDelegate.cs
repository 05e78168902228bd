/*
 * Builds each channel table row from the ChannelItem at the same index in the paired data source.
 */
using System;
using AppKit;
using Foundation;
using Ardio.Windows;

namespace Ardio
{
	public class ListDataDelegate : NSTableViewDelegate
    {
        private ListDataSource DataSource;

		public ListDataDelegate(ListDataSource dataSource)
		{
			DataSource = dataSource;
		}

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // Reuses or creates the cell registered under FirstCol, so every column gets the same
            // cell layout.
            CustomCellView cell = (CustomCellView)tableView.MakeView("FirstCol", this);
            ChannelItem item = DataSource.DataSourceChannels[(int)row];
            cell.Identifier = tableColumn.Identifier;

            cell.txtHeader.StringValue = item.mainHeader;
            cell.txtSubheader.StringValue = item.subHeader;

            // The logo and playing-marker outlets are optional. The marker shows only when the
            // item's iconVisible is set.
            if (cell.imgLogo != null)
                cell.imgLogo.Image = item.channelIcon?.Picture;
            if (cell.imgPlaying != null)
                cell.imgPlaying.Hidden = !item.iconVisible;

			return cell;
        }
    }
}
