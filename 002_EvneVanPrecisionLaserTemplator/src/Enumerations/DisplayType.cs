namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    /// <summary>
    /// The kind of input the options window shows for a user setting.
    /// </summary>
    public enum DisplayType
    {
        String,
        Password,
        Boolean,
        Numeric,
        Directory,
        File,
        EditFile,
        Image
    }
}
