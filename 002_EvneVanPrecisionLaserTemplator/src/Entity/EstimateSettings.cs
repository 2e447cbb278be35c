/*
 * Holds estimate pricing: names and unit costs for area and perimeter, a list of materials, and a
 * name and cost for each drawing colour, keyed by that colour.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Spreadsheet names and unit prices for estimates, with a name and cost per drawing colour.
    /// </summary>
    public class EstimateSettings
    {
        public string AreaName { get; set; }
        public string PerimeterName { get; set; }
        public double AreaCost { get; set; }
        public double PerimeterCost { get; set; }
        public List<Material> Materials { get; } = new List<Material>();
        public Dictionary<Color, string> ColorNames { get; } = new Dictionary<Color, string>();
        public Dictionary<Color, double> ColorCosts { get; } = new Dictionary<Color, double>();

        /// <summary>
        /// This uses indexer assignment, so adding the same colour again replaces its earlier name
        /// instead of throwing.
        /// </summary>
        public void AddColorName(Color color, string name)
        {
            ColorNames[color] = name;
        }

        /// <summary>
        /// Same replace-on-duplicate rule as AddColorName.
        /// </summary>
        public void AddColorCost(Color color, double cost)
        {
            ColorCosts[color] = cost;
        }
    }
}
