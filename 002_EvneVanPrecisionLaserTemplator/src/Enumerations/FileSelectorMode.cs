/*
 * Chooses whether the file selector opens a file or saves one.
 */
namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    public enum FileSelectorMode
    {
        Open,
        Save
    }
}
