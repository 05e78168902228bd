/*
 * Caches images by resource name, so each named image is loaded once and shared by every caller.
 */
using System.Collections.Generic;
using System.Linq;
using AppKit;

namespace Ardio
{
	public class Bitmap
    {
        public NSImage Picture { get; internal set; }
        public string Name { get; internal set; }

		private static List<Bitmap> BitmapCache = new List<Bitmap>();

		/// <summary>
		/// The constructor is private, so only Get creates instances.
		/// </summary>
		private Bitmap(string imgName)
        {
            Picture = NSImage.ImageNamed(imgName);
            Name = imgName;
        }

        public static Bitmap Get(string imgName)
        {
            // Lookup is a linear search by name, and cached entries are never removed.
            var bitmapInstance = BitmapCache.FirstOrDefault(b => b.Name == imgName);
            if (bitmapInstance != null)
                return bitmapInstance;
            bitmapInstance = new Bitmap(imgName);
            BitmapCache.Add(bitmapInstance);
            return bitmapInstance;
        }
    }
}
