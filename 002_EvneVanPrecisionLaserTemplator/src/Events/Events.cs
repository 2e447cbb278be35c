// PrintPageUtility imports this namespace; nothing of its own lives here.
namespace EvneVan.PrecisionLaserTemplator.Events
{
}
