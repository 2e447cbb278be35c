// ShopPDFFile and UserStatistics import this namespace; nothing of its own lives here.
namespace EvneVan.PrecisionLaserTemplator.DataAccess
{
}
