using AppKit;

namespace Ardio
{
    static partial class ChannelHelper
    {
        /// <summary>
        /// Hands the channels of a channel type to a table, through a new data source and a
        /// delegate on it, and reloads the table.
        /// </summary>
        public static void AppendChannelsToListbox(NSTableView table, int channelType = -1)
        {
            var dataSource = new ListDataSource { DataSourceChannels = GetChannelList(channelType) };
            table.DataSource = dataSource;
            table.Delegate = new ListDataDelegate(dataSource);
            table.ReloadData();
        }
    }
}
