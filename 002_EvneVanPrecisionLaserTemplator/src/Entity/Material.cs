/*
 * One priced stone material for estimates. Thickness and stone colour are kept as free text, and
 * every property stays settable after construction.
 */
namespace EvneVan.PrecisionLaserTemplator.Entity
{
    public class Material
    {
        public Material(string materialName, double cost, string thickness, string stoneColor)
        {
            MaterialName = materialName;
            Cost = cost;
            Thickness = thickness;
            StoneColor = stoneColor;
        }

        public string MaterialName { get; set; }
        public double Cost { get; set; }
        public string Thickness { get; set; }
        public string StoneColor { get; set; }
    }
}
