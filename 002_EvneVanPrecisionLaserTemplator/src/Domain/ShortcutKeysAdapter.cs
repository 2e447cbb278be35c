/*
 * Stores ShortcutAdapterData entities as UTF-8 XML through XmlEntityAdapter.
 */
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    public class ShortcutKeysAdapter : XmlEntityAdapter<ShortcutAdapterData>
    {
    }
}
