namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    /// <summary>
    /// Whether text input adds a new text or edits the selected one.
    /// </summary>
    public enum TextMode
    {
        Add,
        Edit
    }
}
