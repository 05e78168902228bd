using System.Collections.Generic;
using System.Linq;
#if !__MACOS__
using NAudio.Wave;
using System.Windows.Forms;
#endif

namespace Ardio
{
    /// <summary>
    /// The channel lists of both programs; the macOS table's is in ChannelHelper.Mac.cs.
    /// </summary>
    static partial class ChannelHelper
    {
        /// <summary>
        /// List with all channels
        /// </summary>
        public static List<ChannelItem> allChannels = new List<ChannelItem>();
        
        /// <summary>
        /// List with all groundchannels
        /// </summary>
        public static List<ChannelItem> groundChannels = new List<ChannelItem>();

        /// <summary>
        /// The channels of a channel type, as the lists show them
        /// </summary>
        static List<ChannelItem> GetChannelList(int channelType)
        {
            var ltuSource = new List<ChannelItem>();

            // Each group constant equals the id of its "flere valg" parent entry, so a parent's id
            // can select its own sub-channel list.
            switch (channelType)
            {
                case Constants.NRK_P1_CHANNELS:
                    ltuSource.AddRange(GetNRKp1Channels());
                    break;
                case Constants.P5_CHANNELS:
                    ltuSource.AddRange(GetP5Channels());
                    break;
                case Constants.FAVORITE_CHANNELS:
                    ltuSource.AddRange(FavoriteController.GetFavorites());
                    break;
                case -1:
                    ltuSource.AddRange(groundChannels);
                    break;
                // Any unknown channel type leaves the list empty.
                default:
                    break;             
            }

            return ltuSource;
        }

#if !__MACOS__
        /// <summary>
        /// Appends the current channel list to a listbox
        /// </summary>
        /// <param name="ltu">The listbox to append</param>
        public static void AppendChannelsToListbox(ListBox ltu, int channelType = -1)
        {
            ltu.Items.Clear();

            foreach (ChannelItem ci in GetChannelList(channelType))
            {
                ltu.Items.Add(ci);
            }
        }

        /// <summary>
        /// Prepares the listbox for ownerdraw and HD
        /// </summary>
        /// <param name="ltu">The listbox to update</param>
        public static void PrepareListbox(ListBox ltu)
        {
            // Owner-draw fixed mode needs a DrawItem handler on the listbox, or items are not
            // painted.
            ltu.DrawMode = DrawMode.OwnerDrawFixed;

            if (!AppHelper.IsHighDPI())
                ltu.ItemHeight = 40;
            else
                ltu.ItemHeight = 56;
        }
#endif

        /// <summary>
        /// Get ChannelItem from bookmark id
        /// </summary>
        /// <param name="itemId">The channel id</param>
        /// <returns></returns>
        public static ChannelItem GetChannelFavById(int itemId)
        {
            // Searches allChannels, which includes P5 and NRK P1 sub-channels, because favourites
            // are keyed by favId and sub-channels have their own.
            return allChannels.FirstOrDefault(ci => ci.favId == itemId);
        }

        /// <summary>
        /// Gets a ChannelItem by its int identifier
        /// </summary>
        /// <param name="itemID">The int identified</param>
        /// <returns>the ChannelItem</returns>
        public static ChannelItem GetChannelByID(int itemID)
        {
            // Searches only groundChannels, so sub-channels, which share the parent's id, are
            // never returned here; the parent entry is.
            return groundChannels.FirstOrDefault(gc => gc.id == itemID);
        }

        /// <summary>
        /// Populate full channel list
        /// </summary>
        public static void PopulateChannelLists()
        {
            // The ground list is rebuilt on each call, dropping any earlier order before the
            // optional alphabetical sort.
            groundChannels = GetGroundChannels();

            if (Settings.prefsObject.PREF_SORTBYALPHA)
            {
                // Sorting by mainHeader is ordinal-culture sensitive and affects only ground
                // channels; sub-channels keep their fixed order.
                groundChannels = groundChannels.OrderBy(gc => gc.mainHeader).ToList();
            }

            // allChannels must be rebuilt after groundChannels, so favourite lookups see the same
            // objects the listbox shows.
            List<ChannelItem> aChannelsList = new List<ChannelItem>();
            aChannelsList.AddRange(groundChannels);
            aChannelsList.AddRange(GetP5Channels());
            aChannelsList.AddRange(GetNRKp1Channels());

            allChannels = aChannelsList;

        }

        /// <summary>
        /// Get list of ground channels
        /// </summary>
        /// <returns>list of groundchannels</returns>
        static List<ChannelItem> GetGroundChannels()
        {
            // Entries marked "flere valg" have an empty stream URL; their id (300 or 10000) opens
            // a sub-channel group instead of playing. Each favId must be unique across this list
            // and the sub-channel lists.
            return new List<ChannelItem>()
            {
                //PRIVART
                new ChannelItem(100, 1, "Radio Norge", "Variert musikk fra de siste 4 tiår", "http://tx-bauerno.sharp-stream.com/http_live.php?i=radionorge_no_mp3", imgres.radionorge, Constants.LEGAL_BAUER),
                new ChannelItem(200, 2, "P4", "Lyden av Norge", "http://p4.p4groupaudio.com/P04_MH", imgres.p4, Constants.LEGAL_P4),
                new ChannelItem(300, 3, "P5 Hits (flere valg)", "Byens største hits", "", imgres.p5, Constants.LEGAL_P4),
                new ChannelItem(400, 4, "P6 Rock", "Norges nye rockeradio", "http://p6.p4groupaudio.com/P06_MH", imgres.p6, Constants.LEGAL_P4),
                new ChannelItem(500, 5, "P7 Klem", "Dine rolige favoritter", "http://p7.p4groupaudio.com/P07_MH", imgres.p7, Constants.LEGAL_P4),
                new ChannelItem(600, 6, "P8 Pop", "Non-stop Pop hele døgnet", "http://p8.p4groupaudio.com/P08_MH", imgres.p8, Constants.LEGAL_P4),
                new ChannelItem(700, 7, "P9 Retro", "Retro musikk", "http://p9.p4groupaudio.com/P09_MH", imgres.p9, Constants.LEGAL_P4),
                new ChannelItem(800, 8, "P10 Country", "Country-musikk", "http://p10.p4groupaudio.com/P10_MH", imgres.p10, Constants.LEGAL_P4),
                new ChannelItem(1800, 18, "P11 Bandit", "Rock non stop", "http://p11.p4groupaudio.com/P11_MH", imgres.bandit, Constants.LEGAL_P4),
                new ChannelItem(850, 61, "Radio 1", "En stasjon - alle hits", "http://tx-bauerno.sharp-stream.com/http_live.php?i=radio1_no_mp3", imgres.radio1, Constants.LEGAL_BAUER),
                new ChannelItem(900, 9, "Radio Norsk Pop", "Norges beste musikk!", "http://tx-bauerno.sharp-stream.com/http_live.php?i=norskpop_no_mp3", imgres.norskpop, Constants.LEGAL_BAUER),
                new ChannelItem(1000, 10, "Radio Vinyl", "Tidendes beste", "http://tx-bauerno.sharp-stream.com/http_live.php?i=vinyl_no_mp3", imgres.radiovinyl, Constants.LEGAL_BAUER),
                new ChannelItem(1100, 11, "Topp40", "Hit etter hit", "http://tx-bauerno.sharp-stream.com/http_live.php?i=top40_no_mp3", imgres.radiotopp40, Constants.LEGAL_BAUER),
                new ChannelItem(1200, 12, "P24-7 MIX", "Norges nonstop musikk-kanal", "http://tx-bauerno.sharp-stream.com/http_live.php?i=p247mix_no_mp3", imgres.p247, Constants.LEGAL_BAUER),
                new ChannelItem(1300, 13, "Radio Rock", "Ekte rock!", "http://tx-bauerno.sharp-stream.com/http_live.php?i=radiorock_no_mp3", imgres.radiorock, Constants.LEGAL_BAUER),
                new ChannelItem(1400, 14, "Ordentlig Radio", "Norsk musikk på alle språk", "http://mms-live.online.no/oradio_mp3_m", imgres.ordentligradio, Constants.LEGAL_ORDENTLIG),
                new ChannelItem(1500, 15, "Kiss", "Dagens beste club & dance", "http://tx-bauerno.sharp-stream.com/http_live.php?i=kiss_no_mp3", imgres.kiss, Constants.LEGAL_BAUER),
                new ChannelItem(1600, 16, "Kisstory", "Club classics & old school", "http://tx-bauerno.sharp-stream.com/http_live.php?i=kisstory_no_mp3", imgres.kisstory, Constants.LEGAL_BAUER),
                new ChannelItem(1610, 62, "B.I.G Radio", "Big HipHop & RnB", "http://tx-bauerno.sharp-stream.com/http_live.php?i=station10_no_mp3", imgres.big, Constants.LEGAL_BAUER),
                new ChannelItem(1700, 17, "NRJ", "Hit Music Only!", "http://nrj.p4groupaudio.com/NRJ_MH", imgres.nrj, Constants.LEGAL_NRJ),
                new ChannelItem(1900, 19, "Radio Metro", "Mer variert musikk", "http://stream.radiometro.no/metro128.mp3", imgres.radiometro, Constants.LEGAL_21stVENTURE),
                new ChannelItem(2000, 20, "The Beat", "We love music", "http://stream.thebeat.no/beat128.mp3", imgres.thebeat, Constants.LEGAL_21stVENTURE),
                new ChannelItem(2100, 21, "ROX 90.1", "Din nye radiokanal for rock og pop", "http://stream.radiorox.no/rox128.mp3", imgres.rox, Constants.LEGAL_21stVENTURE),
                new ChannelItem(2300, 63, "5000 Bergen", "Det er vi som gir deg lyden av Bergen", "http://streamer.radio.co/sd17fc9620/listen", imgres._5000bergen, Constants.LEGAL_5000BERGEN),

                //NRK
                new ChannelItem(10000, 23, "NRK P1 (flere valg)", "Godt selskap", "", imgres.p1, Constants.LEGAL_NRK),
                new ChannelItem(10100, 24, "NRK P1+", "Kanalen for de som har levd en stund", "http://lyd.nrk.no/nrk_radio_p1pluss_mp3_m", imgres.p1pluss, Constants.LEGAL_NRK),
                new ChannelItem(10200, 25, "NRK P2", "NRKs kulturkanal", "http://lyd.nrk.no/nrk_radio_p2_mp3_m", imgres.p2, Constants.LEGAL_NRK),
                new ChannelItem(10300, 26, "NRK P3", "NRKs ungdomskanal", "http://lyd.nrk.no/nrk_radio_p3_mp3_m", imgres.p3, Constants.LEGAL_NRK),
                new ChannelItem(10400, 27, "NRK mP3", "Alltid musikk", "http://lyd.nrk.no/nrk_radio_mp3_mp3_m", imgres.mp3, Constants.LEGAL_NRK),
                new ChannelItem(10500, 28, "NRK P13", "Musikk og underholdning for unge voksne", "http://lyd.nrk.no/nrk_radio_p13_mp3_m", imgres.p13, Constants.LEGAL_NRK),
                new ChannelItem(10600, 29, "NRK Alltid Nyheter", "Alltid nyheter", "http://lyd.nrk.no/nrk_radio_alltid_nyheter_mp3_m", imgres.alltidnyheter, Constants.LEGAL_NRK),
                new ChannelItem(10700, 30, "NRK Folkemusikk", "Klassisk folkemusikk", "http://lyd.nrk.no/nrk_radio_folkemusikk_mp3_m", imgres.nrkfolkemusikk, Constants.LEGAL_NRK),
                new ChannelItem(10800, 31, "NRK Jazz", "Alltid jazz", "http://lyd.nrk.no/nrk_radio_jazz_mp3_m", imgres.nrkjazz, Constants.LEGAL_NRK),
                new ChannelItem(10900, 32, "NRK Klassisk", "Klassisk musikk", "http://lyd.nrk.no/nrk_radio_klassisk_mp3_m", imgres.nrkklassisk, Constants.LEGAL_NRK),
                new ChannelItem(11000, 33, "NRK Sápmi", "Samisk radio", "http://lyd.nrk.no/nrk_radio_sami_mp3_m", imgres.nrksampi, Constants.LEGAL_NRK),
                new ChannelItem(11100, 34, "NRK Sport", "Sportsnyheter og resultater", "http://lyd.nrk.no/nrk_radio_sport_mp3_m", imgres.nrksport, Constants.LEGAL_NRK),
                new ChannelItem(11200, 35, "NRK Super", "For barn og unge", "http://lyd.nrk.no/nrk_radio_super_mp3_h", imgres.nrksuper, Constants.LEGAL_NRK)
            };
        }

        /// <summary>
        /// Both P5 entries share id 300 with their parent and are told apart only by favId.
        /// </summary>
        public static List<ChannelItem> GetP5Channels()
        {
            return new List<ChannelItem>()
            {
                new ChannelItem(300, 36, "P5 Hits", "Norges største hits", "http://p5.p4groupaudio.com/P05_MH"),
                new ChannelItem(300, 40, "P5 Nonstop", "Nonstop hits", "http://p5n.p4groupaudio.com/P05AMH")
            };
        }

        /// <summary>
        /// All regional entries share id 10000 with the NRK P1 parent; favIds 46 to 60 keep them
        /// distinct for favourites.
        /// </summary>
        public static List<ChannelItem> GetNRKp1Channels()
        {
            return new List<ChannelItem>()
            {
                new ChannelItem(10000, 46, "P1 Buskerud", "", "http://lyd.nrk.no/nrk_radio_p1_buskerud_mp3_m"),
                new ChannelItem(10000, 47, "P1 Finnmark", "", "http://lyd.nrk.no/nrk_radio_p1_finnmark_mp3_m"),
                new ChannelItem(10000, 48, "P1 Hedmark og Oppland", "", "http://lyd.nrk.no/nrk_radio_p1_hedmark_og_oppland_mp3_m"),
                new ChannelItem(10000, 49, "P1 Hordaland", "", "http://lyd.nrk.no/nrk_radio_p1_hordaland_mp3_m"),
                new ChannelItem(10000, 50, "P1 Møre og Romsdal", "", "http://lyd.nrk.no/nrk_radio_p1_more_og_romsdal_mp3_m"),
                new ChannelItem(10000, 51, "P1 Nordland", "", "http://lyd.nrk.no/nrk_radio_p1_nordland_mp3_m"),
                new ChannelItem(10000, 52, "P1 Oslo og Akershus", "", "http://lyd.nrk.no/nrk_radio_p1_ostlandssendingen_mp3_m"),
                new ChannelItem(10000, 53, "P1 Rogaland", "", "http://lyd.nrk.no/nrk_radio_p1_rogaland_mp3_m"),
                new ChannelItem(10000, 54, "P1 Sogn og Fjordane", "", "http://lyd.nrk.no/nrk_radio_p1_sogn_og_fjordane_mp3_m"),
                new ChannelItem(10000, 55, "P1 Sørlandet", "", "http://lyd.nrk.no/nrk_radio_p1_sorlandet_mp3_m"),
                new ChannelItem(10000, 56, "P1 Telemark", "", "http://lyd.nrk.no/nrk_radio_p1_telemark_mp3_m"),
                new ChannelItem(10000, 57, "P1 Troms", "", "http://lyd.nrk.no/nrk_radio_p1_troms_mp3_m"),
                new ChannelItem(10000, 58, "P1 Trøndelag", "", "http://lyd.nrk.no/nrk_radio_p1_trondelag_mp3_m"),
                new ChannelItem(10000, 59, "P1 Vestfold", "", "http://lyd.nrk.no/nrk_radio_p1_vestfold_mp3_m"),
                new ChannelItem(10000, 60, "P1 Østfold", "", "http://lyd.nrk.no/nrk_radio_p1_ostfold_mp3_m")
            };
        }
    }
}
