/*
 * Carries a list of imported template objects together with a flag recording whether a layer was
 * specified for the import; both can be replaced after construction.
 */
using System.Collections.Generic;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class ImportObjectMultipleResult
    {
        public List<TemplateObject> ImportObjects { get; set; }
        public bool LayerSpecified { get; set; }

        public ImportObjectMultipleResult(List<TemplateObject> importObjects, bool layerSpecified)
        {
            ImportObjects = importObjects;
            LayerSpecified = layerSpecified;
        }
    }
}
