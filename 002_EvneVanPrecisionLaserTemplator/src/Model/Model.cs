// StatisticsUtility imports this namespace; nothing of its own lives here.
namespace EvneVan.PrecisionLaserTemplator.Model
{
}
