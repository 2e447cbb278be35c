/*
 * Startup step that sets the shared user settings' password from a settings file chosen by the
 * IsEncrypted flag. When encrypted, the encryption settings file is required: it is opened through
 * DomainFactory, kept on UserSettings, and its password copied. If that file is missing, the
 * splash screen is closed, an error is displayed and the process exits. When not encrypted, a
 * decryption settings file is optional, and Password stays unchanged if it is absent.
 */
namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    using EvneVan.PrecisionLaserTemplator.Domain;
    using EvneVan.PrecisionLaserTemplator.Enumerations;
    using EvneVan.PrecisionLaserTemplator.Entity;
    using EvneVan.PrecisionLaserTemplator.Presenter;
    using EvneVan.PrecisionLaserTemplator.View;

    /// <summary>
    /// Loads encryption settings
    /// </summary>
    public class LoadEncrytptionSettingsStartupActivity : AbstractStartupActivity
    {
        /// <summary>
        /// Starts loading encryption settings.
        /// </summary>
        /// <param name="splashScreen">The splash screen.</param>
        public LoadEncrytptionSettingsStartupActivity(SplashScreen splashScreen) 
            : base(splashScreen) { }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            if (PresenterContext.UserSettings.IsEncrypted)
            {
                if (File.Exists(PresenterContext.EncryptionSettingsPath))
                {
                    // EncryptionSettings must be assigned first, because the next line reads the
                    // password from it.
                    PresenterContext.UserSettings.EncryptionSettings =
                        DomainFactory.Open<EncryptionSettings>(PresenterContext.EncryptionSettingsPath);

                    PresenterContext.UserSettings.Password = PresenterContext.UserSettings.EncryptionSettings.GetPassword();
                }
                else
                {
                    Thread.Sleep(2000);

                    // SplashScreen can be null, so closing it is guarded.
                    if (SplashScreen != null)
                    {
                        SplashScreen.Exit();
                    }

                    UserMessage.Display("Invalid encrypted verion of software.",
                        "The encrypted version of the LT55 requires a LT55.encrypt file to operate. " +
                        "Please contact the provider of your LT55 to resolve this issue." + Environment.NewLine +
                        "Application is being terminated.", MessageBoxButtons.OK, MessageBoxIcons.Error, true, true);

                    // Environment.Exit ends the process here, so no later startup activity runs.
                    System.Environment.Exit(0);
                }
            }
            else
            {
                if (File.Exists(PresenterContext.DecryptionSettingsPath))
                {
                    // Just in case they upgrade to an encrypted version later - just grab and verify file
                    DecryptionSettings decryptionSettings = DomainFactory.Open<DecryptionSettings>(PresenterContext.DecryptionSettingsPath);
                    // Only the password is kept; the opened decryption settings object is not
                    // stored.
                    PresenterContext.UserSettings.Password = decryptionSettings.GetPassword();
                }
            }
        }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <value>The name of the activity.</value>
        public override string ActivityName
        {
            get { return "Loading encryption settings"; }
        }
    }
}
