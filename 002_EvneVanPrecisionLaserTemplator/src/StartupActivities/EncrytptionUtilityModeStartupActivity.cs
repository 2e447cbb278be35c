namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using System.Windows.Forms;
    using System.Threading;

    using EvneVan.PrecisionLaserTemplator.Interface;
    using EvneVan.PrecisionLaserTemplator.Presenter;
    using EvneVan.PrecisionLaserTemplator.View;

    public class EncrytptionUtilityModeStartupActivity : AbstractStartupActivity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:EncrytptionUtilityModeStartupActivity"/> class.
        /// </summary>
        /// <param name="splashScreen">The splash screen.</param>
        public EncrytptionUtilityModeStartupActivity(SplashScreen splashScreen)
            : base(splashScreen) { }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            // let the user do what they want in EncryptionSettingsUtility Mode
            if (LoadSettings.CreateEncrypt)
            {
                // Pauses for two seconds while the splash screen is still showing, before closing
                // it.
                Thread.Sleep(2000);

                // The splash screen may be null, so it is only closed when present.
                if (SplashScreen != null)
                {
                    SplashScreen.Exit();
                }

                IGatherEncryptionSettings gatherEncryptionSettingsView =
                    (IGatherEncryptionSettings)PresenterContext.ViewProvider.ProvideView(typeof(IGatherEncryptionSettings));

                // The presenter is not kept in a variable; only the view is used after this line.
                new GatherEncryptionSettingsPresenter(gatherEncryptionSettingsView);

                // Blocks until the encryption settings form closes, so later startup steps wait
                // until then.
                Application.Run((Form)gatherEncryptionSettingsView);
            }
        }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <value>The name of the activity.</value>
        public override string ActivityName
        {
            get { return "Load Encription Utility Mode"; }
        }
    }
}
