namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using EvneVan.PrecisionLaserTemplator.Domain;
    using EvneVan.PrecisionLaserTemplator.Entity;
    using EvneVan.PrecisionLaserTemplator.Presenter;
    using EvneVan.PrecisionLaserTemplator.View;

    /// <summary>
    /// The base class takes a display name and a file name; this override decides how the settings
    /// are actually read.
    /// </summary>
    public class LoadEstimateSettingsStartupActivity : LoadSettingsStartupActivity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadEstimateSettingsStartupActivity"/> class.
        /// </summary>
        /// <param name="splashScreen">The splash screen.</param>
        public LoadEstimateSettingsStartupActivity(SplashScreen splashScreen) 
            : base("estimate settings", "estimate.txt", splashScreen) { }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <value>The name of the activity.</value>
        public override string ActivityName
        {
            get { return "Load estimate settings"; }
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        public override void LoadSettings()
        {
            // Reads from EstimateSettingsPath, not from the file name given to the base
            // constructor, and replaces the current estimate settings.
            PresenterContext.CurrentEstimateSettings =
                DomainFactory.Open<EstimateSettings>(PresenterContext.EstimateSettingsPath);
        }
    }
}
