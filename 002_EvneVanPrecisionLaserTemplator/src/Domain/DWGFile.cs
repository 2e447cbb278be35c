/*
 * Holder for the DXF model produced when a DWG drawing is opened.
 */
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class DWGFile
    {
        public DXFFile File
        {
            get;
            set;
        }
    }
}
