namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using EvneVan.PrecisionLaserTemplator.Entity;
    using EvneVan.PrecisionLaserTemplator.Presenter;
    using EvneVan.PrecisionLaserTemplator.View;

    /// <summary>
    /// Creates the view of the Template Manager
    /// </summary>
    public class CreateViewProviderStartupActivity : AbstractStartupActivity
    {
        /// <summary>
        /// Initializes a startup activity that creates the view provider
        /// </summary>
        /// <param name="splashScreen">The splash screen.</param>
        public CreateViewProviderStartupActivity(SplashScreen splashScreen) 
            : base(splashScreen) { }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            // Replaces any existing provider. Later steps that call ProvideView, such as the
            // encryption utility mode, depend on this having run first.
            PresenterContext.ViewProvider = new ViewProvider();
        }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <value>The name of the activity.</value>
        public override string ActivityName
        {
            get { return "Create View Provider"; }
        }
    }
}
