using System;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Stored as XML by ShortcutKeysAdapter; the program reads none of its contents, so it holds nothing.
    /// </summary>
    [Serializable]
    public class ShortcutAdapterData
    {
    }
}
