using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace WellaVia.Console
{
    /// <summary>
    /// Retrieves covers various ways.
    /// </summary>
    public class CoverManager
    {
        // Storing retrieved covers in memory takes more memory, but speeds up future retrievals.
        private Dictionary<string, Bitmap> coversDictionary = new Dictionary<string, Bitmap>();

        public CoverManager()
        {
        }

        /// <summary>
        /// Names that differ only in case share one cache entry. For example, "Issue12" uses key
        /// "issue12" but loads "Issue12_cover_800.jpg". A null name throws. Cached bitmaps are
        /// shared by all callers, so callers must not dispose them.
        /// </summary>
        public Bitmap GetCover(string coverName)
        {
            string cover = coverName.ToLower();
            if (coversDictionary.ContainsKey(cover))
            {
                // Is the cover in memory?
                return coversDictionary[cover];
            }
            else
            {
                // Does the cover exist on harddrive.
                string coverPath = Path.Combine(RuntimeInformation.CoversPath, string.Format("{0}_cover_800.jpg", coverName));
                
                // Misses are not cached, so a later call checks the disk again and picks up a
                // cover added since.
                if (File.Exists(coverPath))
                {
                    // A Bitmap built from a path keeps that file locked while the bitmap is alive.
                    try
                    {
                        // Load the image.
                        Bitmap bitmap = new Bitmap(coverPath);
                        // Store the image to dictionary of loaded images.
                        coversDictionary[cover] = bitmap;
                        // Return loaded image
                        return bitmap;
                    }
                    catch (Exception)
                    {
                        // It was an illegal image format.
                        return ResourceImages.MissingCover;
                    }
                }
                else
                {
                    // The cover didn't exist.
                    return ResourceImages.MissingCover;
                }
            }
        }
    }
}
