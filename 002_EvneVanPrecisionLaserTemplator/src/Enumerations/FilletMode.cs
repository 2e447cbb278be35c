namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    /// <summary>
    /// How FilletManager joins two objects: meeting at their crossing, with a straight cut, or
    /// with an arc of the given radius.
    /// </summary>
    public enum FilletMode
    {
        SharpCorner,
        Chamfer,
        Radius
    }
}
