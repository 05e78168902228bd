#if !__MACOS__
using System.Drawing;
#endif

namespace Ardio
{
    public class ChannelItem
    {
        /// <summary>
        /// Used for sub-channels, which carry no icon or broadcaster details, so those stay null.
        /// </summary>
        public ChannelItem(int _id, int _favId, string _mainHeader, string _subHeader, string _radioUrl)
        {
            id = _id;
            favId = _favId;
            mainHeader = _mainHeader;
            subHeader = _subHeader;
            radioUrl = _radioUrl;
        }

        public ChannelItem(int _id, int _favId, string _mainHeader, string _subHeader, string _radioUrl, Bitmap _channelIcon, string _legalInfo)
        {
            id = _id;            
            favId = _favId;
            mainHeader = _mainHeader;
            subHeader = _subHeader;
            radioUrl = _radioUrl;
            channelIcon = _channelIcon;            
            legalInfo = _legalInfo;
        }

        /// <summary>
        /// Builds a separator row whose text sits in subHeader; favId is left at 0.
        /// </summary>
        public ChannelItem(int _id, string _header)
        {
            id = _id;
            mainHeader = "";
            subHeader = _header;
            isSeparator = true;
        }

        /// <summary>
        /// Leaves favId at 0 and radioUrl null.
        /// </summary>
        public ChannelItem( int _id, string _mainHeader, string _subHeader, Bitmap _channelIcon)
        {
            id = _id;
            mainHeader = _mainHeader;
            subHeader = _subHeader;
            channelIcon = _channelIcon;
        }

        /// <summary>
        /// Gets or sets the unique id
        /// </summary>
        public int id
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the bookmark id
        /// </summary>
        public int favId
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the main header/show-ID
        /// </summary>
        public string mainHeader
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the sub header/show-title
        /// </summary>
        public string subHeader
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the radio url
        /// </summary>
        public string radioUrl
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets the channel icon
        /// </summary>
        public Bitmap channelIcon
        {
            set;
            get;
        }

        /// <summary>
        /// Not set by any constructor, so it starts false.
        /// </summary>
        public bool iconVisible
        {
            set;
            get;
        }

        /// <summary>
        /// Gets or sets a boolean flag if it should be a separator
        /// </summary>
        public bool isSeparator
        {
            set;
            get;
        }

        /// <summary>
        /// Broadcaster name and address separated by a newline; null for items built without it.
        /// </summary>
        public string legalInfo
        {
            set;
            get;
        }
    }
}
