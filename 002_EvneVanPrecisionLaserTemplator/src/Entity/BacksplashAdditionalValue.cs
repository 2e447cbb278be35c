/*
 * Holds the backsplash's height and offset as raw strings, plus a full-height flag, so callers
 * must parse the numbers themselves.
 */
namespace EvneVan.PrecisionLaserTemplator.Entity
{
    public class BacksplashAdditionalValue
    {
        public string Height
        {
            get; set;
        }

        public string Offset
        {
            get; set;
        }

        public bool FullHeight
        {
            get; set;
        }

        /// <summary>
        /// Assigns all three values as given, with no parsing or validation.
        /// </summary>
        public BacksplashAdditionalValue(string height, string offset, bool fullHeight)
        {
            this.Height = height;
            this.Offset = offset;
            this.FullHeight = fullHeight;
        }
    }
}
