namespace EvneVan.PrecisionLaserTemplator.ThirdPartyIntegrations.Park.Presenter
{
    using EvneVan.PrecisionLaserTemplator.Interface;

    /// <summary>
    /// Ships no settings UI of its own; Display does nothing, so the parent context receives no
    /// components from this configuration.
    /// </summary>
    public class ConfigureColorsPresenter : IPresentThirdPartyConfiguration
    {
        /// <summary>
        /// Returns the display name of this configuration, which is the name
        /// of the company of which it's a configuration for
        /// </summary>
        public string DisplayName
        {
            // Always the fixed text set in the field below, never changed after construction.
            get { return _displayName; }
        }

        /// <summary>
        /// Displays the configuration settings
        /// </summary>
        /// <param name="parent">The context presenting the third party's components</param>
        public void Display(object parent)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        private readonly string _displayName = "Park Configuration";
    }
}
