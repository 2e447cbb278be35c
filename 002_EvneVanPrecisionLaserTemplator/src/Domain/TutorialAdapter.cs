/*
 * Stores AvailableTutorials entities as UTF-8 XML through XmlEntityAdapter.
 */
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class TutorialAdapter : XmlEntityAdapter<AvailableTutorials>
    {
    }
}
