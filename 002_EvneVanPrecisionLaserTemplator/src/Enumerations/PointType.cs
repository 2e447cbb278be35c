namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    /// <summary>
    /// Drawn points belong to the page's objects; measured points come from the laser.
    /// </summary>
    public enum PointType
    {
        Drawn,
        Measured
    }
}
