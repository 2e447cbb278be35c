namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using EvneVan.PrecisionLaserTemplator.Entity;
    using EvneVan.PrecisionLaserTemplator.View;

    /// <summary>
    /// One step of the program's start, run in turn by Program while the splash screen shows.
    /// </summary>
    public abstract class AbstractStartupActivity
    {
        protected AbstractStartupActivity(SplashScreen splashScreen)
        {
            SplashScreen = splashScreen;
        }

        /// <summary>
        /// The switches the program was started with, set by Program before any activity runs.
        /// </summary>
        public static AppLoadSettings LoadSettings { get; set; } = new AppLoadSettings();

        /// <summary>
        /// The splash screen; null when started without one.
        /// </summary>
        public SplashScreen SplashScreen { get; private set; }

        public abstract void Execute();

        public abstract string ActivityName { get; }
    }
}
