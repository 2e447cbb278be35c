using System;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Stored as XML by CustomReportAdapter; the program reads none of its contents, so it holds nothing.
    /// </summary>
    [Serializable]
    public class CustomReportFile
    {
    }
}
