/*
 * Supplies the row count for a channel table. Its list is shared with the row delegate, which
 * reads items by row index.
 */
using System;
using AppKit;
using System.Collections.Generic;

namespace Ardio
{
	public class ListDataSource : NSTableViewDataSource
    {
        public List<ChannelItem> DataSourceChannels { get; set; } = new List<ChannelItem>();


        public override nint GetRowCount(NSTableView tableView)
        {
            return DataSourceChannels.Count;
        }
    }
}
