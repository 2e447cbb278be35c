/*
 * Adds no behavior of its own; it hands the template and area utility straight to the PDFFile base
 * constructor.
 */
using EvneVan.PrecisionLaserTemplator.DataAccess;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.Utility;
using EvneVan.Web.Contract.Entity;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
	public class ShopPDFFile : PDFFile
	{
		public ShopPDFFile(Template template, AreaUtility areaUtility) : base(template, areaUtility)
		{
		}
	}
}
