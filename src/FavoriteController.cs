using System;
using System.Collections.Generic;
#if !__MACOS__
using System.Windows.Forms;
#endif

namespace Ardio
{
    /// <summary>
    /// The favourites of both programs; the macOS tables' menus are in FavoriteController.Mac.cs.
    /// </summary>
    public partial class FavoriteController
    {

        // Set when stored favourites can't be read, so that AddFavorite and RemoveFavorite don't
        // save the empty list over them.
        private bool readFailed = false;

        private void SaveFavorites(List<FavItem> favList)
        {
            Settings.prefsObject.PREF_FAVORITES = favList;
        }

        private List<FavItem> ReadFavorites()
        {
            return Settings.prefsObject.PREF_FAVORITES;
        }


        public List<ChannelItem> GetFavoriteList()
        {
            // Any failure, including a null stored list, yields an empty list instead of an
            // exception; readFailed tells a failure with stored favourites apart.
            try
            {
                List<FavItem> favList = this.ReadFavorites();

                List<ChannelItem> channelList = new List<ChannelItem>();
                foreach (FavItem favItem in favList)
                {
                    // The lookup runs twice per favourite; only ids the catalogue still resolves
                    // are returned, so stale ids drop out here and vanish at the next save.
                    if (ChannelHelper.GetChannelFavById(favItem.favId) != null)
                    {
                        channelList.Add(ChannelHelper.GetChannelFavById(favItem.favId));
                    }
                }
                return channelList;
            }
            catch (Exception)
            {
                // create empty list
                readFailed = this.ReadFavorites() != null;
                return new List<ChannelItem>();
            }
        }

        public void SaveFavoriteList(List<ChannelItem> favList)
        {
            // cast to fav
            List<FavItem> saveFavs = new List<FavItem>();
            foreach (ChannelItem channelItem in favList)
            {
                // Only the id is kept; sortNo is left at 0, so any earlier sort number is lost on
                // save.
                saveFavs.Add(new FavItem(channelItem.favId));
            }
            
            SaveFavorites(saveFavs);

        }

        /// <summary>
        /// Removes every entry with the same favId, not just the first, and leaves the input list
        /// unchanged.
        /// </summary>
        public List<ChannelItem> RemoveChannelFromList(List<ChannelItem> channelList, ChannelItem channelToRemove)
        {
            List<ChannelItem> returnList = new List<ChannelItem>();
            foreach (ChannelItem currChannel in channelList)
            {
                if (currChannel.favId != channelToRemove.favId)
                {
                    returnList.Add(currChannel);
                }
            }
            return returnList;
        }



        public static List<ChannelItem> GetFavorites()
        {
            FavoriteController favController = new FavoriteController();
            List<ChannelItem> favoriteList = favController.GetFavoriteList();

            foreach (ChannelItem favChannel in favoriteList)
            {
            
                // Missing icons are filled from the catalogue by id; if GetChannelByID returns
                // null, this throws instead of skipping.
                if (favChannel.channelIcon == null)
                {
                    favChannel.channelIcon = ChannelHelper.GetChannelByID(favChannel.id).channelIcon;
                }
             
             }

            foreach (ChannelItem favChannel in favoriteList)
            {
                // An empty subtitle counts as missing, the same as null.
                if (String.IsNullOrEmpty(favChannel.subHeader))
                {
                    favChannel.subHeader = ChannelHelper.GetChannelByID(favChannel.id).subHeader;
                }
            }

            return favoriteList;

        }
        public static bool IsFavorite(ChannelItem channel)
        {
            FavoriteController favoriteController = new FavoriteController();
            if (AppHelper.ContainChannel(favoriteController.GetFavoriteList(), channel))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool AddFavorite(ChannelItem channel)
        {
            FavoriteController favController = new FavoriteController();

            List<ChannelItem> favoriteList = favController.GetFavoriteList();
            if (favController.readFailed)
                return false;
            // Adding a channel already present leaves the list as is, but it is still saved and
            // reported as success.
            if (!AppHelper.ContainChannel(favoriteList, channel))
            {
                favoriteList.Add(channel);

            }

            // A false result means the stored favourites couldn't be read or saving failed, not
            // that the channel was a duplicate.
            try
            {
                favController.SaveFavoriteList(favoriteList);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool RemoveFavorite(ChannelItem channel)
        {
            FavoriteController favController = new FavoriteController();

            List<ChannelItem> favoriteList = favController.GetFavoriteList();
            if (favController.readFailed)
                return false;
            // Removing an absent channel still saves the list and returns true.
            if (AppHelper.ContainChannel(favoriteList, channel))
            {
                favoriteList = favController.RemoveChannelFromList(favoriteList, channel);


            }

            try
            {
                favController.SaveFavoriteList(favoriteList);
            }
            catch (Exception)
            {
                return false;
            }
            return true;


        }

    }


}
