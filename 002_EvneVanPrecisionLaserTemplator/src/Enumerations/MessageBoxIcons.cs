namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    /// <summary>
    /// The icons UserMessage can show; Checkmark has no WinForms icon and shows as Information.
    /// </summary>
    public enum MessageBoxIcons
    {
        None,
        Error,
        Question,
        Warning,
        Information,
        Checkmark
    }
}
