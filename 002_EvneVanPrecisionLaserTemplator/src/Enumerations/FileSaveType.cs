namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    /// <summary>
    /// Where a file is saved: the tab chosen in the file selector.
    /// </summary>
    public enum FileSaveType
    {
        HardDrive,
        SDCard,
        AutoSave,
        DropIn,
        Other
    }
}
