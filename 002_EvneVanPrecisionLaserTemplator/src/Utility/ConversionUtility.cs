using System.Globalization;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    /// <summary>
    /// Unit conversions. Template lengths are held in the common unit, the inch; templates saved
    /// in millimetres are converted on open (TemplateData.ConvertToNewCommon).
    /// </summary>
    public static class ConversionUtility
    {
        public const double MillimetersPerInch = 25.4;

        public static double CommonToInches(double value)
        {
            return value;
        }

        /// <summary>
        /// A length for display, in inches or, when metric, in millimetres; showUnits adds the
        /// unit. For example 2.5 gives "2.500 in", or "63.5 mm" when metric.
        /// </summary>
        public static string GetDistanceString(double value, bool showUnits, bool metric)
        {
            string text = metric ? (CommonToInches(value) * MillimetersPerInch).ToString("0.0", CultureInfo.InvariantCulture)
                : CommonToInches(value).ToString("0.000", CultureInfo.InvariantCulture);
            return showUnits ? text + (metric ? " mm" : " in") : text;
        }
    }
}
