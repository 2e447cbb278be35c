using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// A template to be written as a PDF, with the area utility that measures its pages.
    /// </summary>
    public class PDFFile
    {
        public PDFFile(Template template, AreaUtility areaUtility)
        {
            Template = template;
            AreaUtility = areaUtility;
        }

        public Template Template { get; }

        public AreaUtility AreaUtility { get; }
    }
}
