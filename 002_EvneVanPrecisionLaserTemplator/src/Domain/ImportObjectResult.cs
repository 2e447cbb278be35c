/*
 * Pairs a single imported template object with a flag recording whether a layer was specified for
 * it.
 */
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class ImportObjectResult
    {
        public TemplateObject ImportObject { get; set; }
        public bool LayerSpecified { get; set; }

        public ImportObjectResult(TemplateObject importObject, bool layerSpecified)
        {
            ImportObject = importObject;
            LayerSpecified = layerSpecified;
        }
    }
}
