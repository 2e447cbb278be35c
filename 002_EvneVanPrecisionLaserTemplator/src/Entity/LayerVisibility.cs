using System;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Whether the objects of one colour are shown on a page.
    /// </summary>
    [Serializable]
    public class LayerVisibility
    {
        public LayerVisibility(bool visible)
        {
            Visible = visible;
        }

        public bool Visible { get; set; }
    }
}
