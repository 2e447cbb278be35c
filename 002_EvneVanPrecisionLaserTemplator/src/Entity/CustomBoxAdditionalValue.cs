/*
 * Pairs a custom box's height and width as unparsed strings, both set together through the
 * constructor.
 */
namespace EvneVan.PrecisionLaserTemplator.Entity
{
    public class CustomBoxAdditionalValue
    {
        public string Height
        {
            get; set;
        }

        public string Width
        {
            get; set;
        }

        public CustomBoxAdditionalValue(string height, string width)
        {
            this.Height = height;
            this.Width = width;
        }
    }
}
