using System.Collections.Generic;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// One CSV file of additional job items: its name (the file name without extension) and its
    /// rows of fields.
    /// </summary>
    public class AdditionalJobItemFile
    {
        public string Name { get; set; }

        public List<string[]> Rows { get; } = new List<string[]>();
    }
}
