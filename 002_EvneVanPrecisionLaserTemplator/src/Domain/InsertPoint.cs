/*
 * Holds a template point as an insertion position together with a block name.
 */
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class InsertPoint
    {
        public TemplatePoint InsertPosition { get; set; }
        public string BlockName { get; set; }
    }
}
