using AppKit;

namespace Ardio
{
    public partial class FavoriteController
    {
        /// <summary>
        /// The table's context menu "Legg til i favoritter" for the clicked row. In the main list
        /// (inPicker false) the two group rows are not offered, as in the Windows program.
        /// </summary>
        public static void CreateAddMenu(NSTableView table, bool inPicker)
        {
            var menu = new NSMenu();
            menu.AddItem(new NSMenuItem("Legg til i favoritter", (sender, e) => AddFavorite(ClickedChannel(table))));
            menu.Delegate = new FavoriteMenuDelegate(table, inPicker);
            table.Menu = menu;
        }

        /// <summary>
        /// The favourites table's context menu "Fjern favoritt" for the clicked row; the
        /// favourites are reloaded after it.
        /// </summary>
        public static void CreateRemoveMenu(NSTableView table)
        {
            var menu = new NSMenu();
            menu.AddItem(new NSMenuItem("Fjern favoritt", (sender, e) =>
            {
                RemoveFavorite(ClickedChannel(table));
                ChannelHelper.AppendChannelsToListbox(table, Constants.FAVORITE_CHANNELS);
            }));
            menu.Delegate = new FavoriteMenuDelegate(table, true);
            table.Menu = menu;
        }

        static ChannelItem ClickedChannel(NSTableView table)
        {
            int row = (int)table.ClickedRow;
            return row < 0 ? null : ((ListDataSource)table.DataSource).DataSourceChannels[row];
        }

        /// <summary>
        /// Before the menu shows, hides its item where no row or a group row (not in a picker)
        /// was clicked.
        /// </summary>
        class FavoriteMenuDelegate : NSMenuDelegate
        {
            readonly NSTableView table;
            readonly bool inPicker;

            public FavoriteMenuDelegate(NSTableView table, bool inPicker)
            {
                this.table = table;
                this.inPicker = inPicker;
            }

            public override void NeedsUpdate(NSMenu menu)
            {
                ChannelItem channel = ClickedChannel(table);
                menu.ItemAt(0).Hidden = channel == null ||
                    (!inPicker && (channel.id == Constants.P5_CHANNELS || channel.id == Constants.NRK_P1_CHANNELS));
            }

            // Abstract in Xamarin.Mac's binding of the protocol.
            public override void MenuWillHighlightItem(NSMenu menu, NSMenuItem item)
            {
            }
        }
    }
}
