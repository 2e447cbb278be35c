/*
 * Base for startup steps that each load one settings file. A subclass writes LoadSettings, and
 * Execute only forwards to it.
 */
namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using EvneVan.PrecisionLaserTemplator.View;

    /// <summary>
    /// A startup activity that loads one settings file; Execute runs LoadSettings.
    /// </summary>
    public abstract class LoadSettingsStartupActivity : AbstractStartupActivity
    {
        protected LoadSettingsStartupActivity(string displayName, string fileName, SplashScreen splashScreen)
            : base(splashScreen)
        {
            DisplayName = displayName;
            FileName = fileName;
        }

        public string DisplayName { get; private set; }

        public string FileName { get; private set; }

        public override void Execute()
        {
            LoadSettings();
        }

        /// <summary>
        /// `new` hides the inherited static LoadSettings property, so inside subclasses that name
        /// means this method and the switches must be reached as
        /// AbstractStartupActivity.LoadSettings.
        /// </summary>
        public new abstract void LoadSettings();
    }
}
