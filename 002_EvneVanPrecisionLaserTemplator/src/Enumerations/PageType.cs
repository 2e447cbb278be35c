namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    /// <summary>
    /// Kinds of printed page, in the order they are printed.
    /// </summary>
    public enum PageType
    {
        PrependPDF,
        Summary,
        Estimate,
        Notes,
        TemplatePage,
        Photo
    }
}
