using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// The palette. Green, maroon, gray and dashed black are stored as LightGreen, Firebrick,
    /// DarkGray and FloralWhite, as the estimate file's colours are (EstimateSettingsAdapter).
    /// </summary>
    public class LT55Colors : List<LT55Color>
    {
        private static LT55Colors _instance;

        public static LT55Colors GetCurrentInstance()
        {
            if (_instance == null)
            {
                _instance = new LT55Colors();
                foreach (Color color in new[] { Color.Black, Color.Red, Color.Blue, Color.Yellow })
                    _instance.Add(new LT55Color(color, color, false, color.Name));
                _instance.Add(new LT55Color(Color.LightGreen, Color.Green, false, "Green"));
                _instance.Add(new LT55Color(Color.Firebrick, Color.Maroon, false, "Maroon"));
                _instance.Add(new LT55Color(Color.DarkGray, Color.Gray, false, "Gray"));
                _instance.Add(new LT55Color(Color.FloralWhite, Color.Black, true, "Black-Dashed"));
            }
            return _instance;
        }

        /// <summary>
        /// The palette entry stored as color; a colour outside the palette is drawn as itself.
        /// </summary>
        public LT55Color FindStorageColor(Color color)
        {
            LT55Color found = Find(c => c.StorageColor.ToArgb() == color.ToArgb());
            return found ?? new LT55Color(color, color, false, color.Name);
        }
    }
}
