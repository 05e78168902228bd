using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Ardio
{
    /// <summary>
    /// The shared preferences store: one JSON file under the user's application-data folder.
    /// </summary>
    public class Settings
    {
        public static Prefs prefsObject = new Prefs();

        static string SettingsFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ardio", "settings.json"); }
        }

        /// <summary>
        /// Reads the saved prefs; the defaults are taken when nothing was saved or the file can't
        /// be read.
        /// </summary>
        public static void LoadSettings()
        {
            try
            {
                prefsObject = JsonConvert.DeserializeObject<Prefs>(File.ReadAllText(SettingsFile)) ?? new Prefs();
            }
            catch (Exception)
            {
                prefsObject = new Prefs();
            }
        }

        public static void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(prefsObject, Formatting.Indented));
        }
    }

    public class Prefs
    {
        public bool PREF_FIRSTSTART = true;
        public bool PREF_SORTBYALPHA = false;
        public bool PREF_SHOWNOTIF = false;
        public int PREF_WINDOWWIDTH = 300;
        public int PREF_WINDOWHEIGHT = 443;
        public int PREF_WINDOWLEFT = -10;
        /// <summary>
        /// -10 means that no window position was saved.
        /// </summary>
        public int PREF_WINDOWTOP = -10;
        public int PREF_FAVORITEHEIGHT = 407;
        public List<FavItem> PREF_FAVORITES = new List<FavItem>();
    }
}
