namespace EvneVan.PrecisionLaserTemplator.Interface
{
    /// <summary>
    /// A third party's settings page, listed by its display name.
    /// </summary>
    public interface IPresentThirdPartyConfiguration
    {
        string DisplayName { get; }

        void Display(object parent);
    }
}
