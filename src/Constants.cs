/*
 * Holds the fixed values that the channel tables, the update check and key handling read:
 * broadcaster legal lines, service endpoints, channel-group ids and key characters.
 */
namespace Ardio
{
    class Constants
    {
        /// <summary>
        /// Each legal line is the broadcaster name, a newline, then its address, and is passed as
        /// legalInfo to the ground channels.
        /// </summary>
        public readonly static string LEGAL_21stVENTURE = "21st Venture AS\nAkersgata 45, 0158 Oslo";
        public readonly static string LEGAL_NRK = "Norsk rikskringkasting AS\nBj.Bjørnsons Plass 1, Oslo";
        public readonly static string LEGAL_5000BERGEN = "5000 Bergen Radio AS\nSkuteviksbodene 24, 5035 Bergen";
        public readonly static string LEGAL_BAUER = "Bauer Media AS\nChr.Michelsens gate 2A, 5012 Bergen";
        public readonly static string LEGAL_NRJ = "ENERGY Holding Norway AS\nAkersgata 73, 0180 Oslo";
        public readonly static string LEGAL_ORDENTLIG = "Ordentlig Radio AS\nVertshusveien 38, 1353 Bærums Verk";
        public readonly static string LEGAL_P4 = "P4 Radio Hele Norge AS\nStorgata 129, 2615 Lillehammer";

        public readonly static string ardioMetadataAPIurl = "http://radioapp.example/services/ardio/meta/";
        public readonly static string ardioSuggestUrl = "http://radioapp.example/services/ardio/";
        public readonly static string ardioWebpage = "http://blog.radioapp.example/ardio";
        /// <summary>
        /// CheckForUpdate appends "?p=win&amp;v=" and the version, so this URL must carry no query
        /// of its own.
        /// </summary>
        public readonly static string ardioUpdateUrl = "http://radioapp.example/services/ardio/ardio_update.php";

        /// <summary>
        /// These group ids must equal the ids of the "flere valg" parent entries, 300 and 10000, so
        /// that GetChannelList can switch on a parent's id.
        /// </summary>
        public const int P5_CHANNELS = 300;
        public const int NRK_P1_CHANNELS = 10000;
        /// <summary>
        /// Must differ from -1, which GetChannelList treats as the ground list, and from the other
        /// group ids.
        /// </summary>
        public const int FAVORITE_CHANNELS = -455;

        /// <summary>
        /// The characters that NSEvent.Characters gives for Return, Space, Backspace and the
        /// forward Delete key.
        /// </summary>
        public const char ENTER_KEY = '\r';
        public const char SPACE_KEY = ' ';
        public const char BACKSPACE_KEY = '\u007f';
        public const char DELETE_KEY = '\uf728';
    }
}
