#if !__MACOS__
using System.Drawing;
#endif

namespace Ardio
{
    /// <summary>
    /// The program's images, one property a name. The Windows build reads them from the
    /// assembly's embedded resources (Resources/*.png), the macOS build from its app bundle.
    /// </summary>
    class imgres
    {
        static Bitmap Get(string name)
        {
#if __MACOS__
            return Bitmap.Get(name);
#else
            return new Bitmap(typeof(imgres).Assembly.GetManifestResourceStream("Ardio.Resources." + name + ".png"));
#endif
        }

        public static Bitmap about => Get("about");
        public static Bitmap alltidnyheter => Get("alltidnyheter");
        public static Bitmap bandit => Get("bandit");
        public static Bitmap big => Get("big");
        public static Bitmap favs => Get("favs");
        public static Bitmap favs32 => Get("favs32");
        public static Bitmap kiss => Get("kiss");
        public static Bitmap kisstory => Get("kisstory");
        public static Bitmap mp3 => Get("mp3");
        public static Bitmap norskpop => Get("norskpop");
        public static Bitmap nrj => Get("nrj");
        public static Bitmap nrkfolkemusikk => Get("nrkfolkemusikk");
        public static Bitmap nrkjazz => Get("nrkjazz");
        public static Bitmap nrkklassisk => Get("nrkklassisk");
        public static Bitmap nrksampi => Get("nrksampi");
        public static Bitmap nrksport => Get("nrksport");
        public static Bitmap nrksuper => Get("nrksuper");
        public static Bitmap ordentligradio => Get("ordentligradio");
        public static Bitmap p1 => Get("p1");
        public static Bitmap p10 => Get("p10");
        public static Bitmap p13 => Get("p13");
        public static Bitmap p1pluss => Get("p1pluss");
        public static Bitmap p2 => Get("p2");
        public static Bitmap p247 => Get("p247");
        public static Bitmap p3 => Get("p3");
        public static Bitmap p4 => Get("p4");
        public static Bitmap p5 => Get("p5");
        public static Bitmap p6 => Get("p6");
        public static Bitmap p7 => Get("p7");
        public static Bitmap p8 => Get("p8");
        public static Bitmap p9 => Get("p9");
        public static Bitmap play => Get("play");
        public static Bitmap play_invert => Get("play_invert");
        public static Bitmap radio1 => Get("radio1");
        public static Bitmap radiometro => Get("radiometro");
        public static Bitmap radionorge => Get("radionorge");
        public static Bitmap radiorock => Get("radiorock");
        public static Bitmap radiotopp40 => Get("radiotopp40");
        public static Bitmap radiovinyl => Get("radiovinyl");
        public static Bitmap rox => Get("rox");
        public static Bitmap thebeat => Get("thebeat");
        public static Bitmap _5000bergen => Get("_5000bergen");
    }
}
