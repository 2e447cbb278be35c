using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// The two arcs trimmed to the fillet, and the fillet arc (null for a radius of 0).
    /// </summary>
    public class FilletArcsResult
    {
        public FilletArcsResult(TemplateArc arc1Filleted, TemplateArc arc2Filleted, TemplateArc filletArc)
        {
            Arc1Filleted = arc1Filleted;
            Arc2Filleted = arc2Filleted;
            FilletArc = filletArc;
        }

        public TemplateArc Arc1Filleted { get; private set; }

        public TemplateArc Arc2Filleted { get; private set; }

        public TemplateArc FilletArc { get; private set; }
    }
}
