/*
 * Collects additional job item files in one list that starts empty.
 */
using System.Collections.Generic;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    public class AdditionalJobItemsCatalog
    {
        public List<AdditionalJobItemFile> Files { get; } = new List<AdditionalJobItemFile>();
    }
}
