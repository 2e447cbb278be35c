/*
 * Starts the program: it reads the command-line switches, shows a splash screen, runs the startup
 * activities one by one, then opens the main window. The switches are parsed into an
 * AppLoadSettings and stored in the static AbstractStartupActivity.LoadSettings before any
 * activity is created. Closing the splash goes through PresenterContext.ViewProvider, so that must
 * be set by the time the activities finish.
 */
using System;
using System.Windows.Forms;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Presenter;
using EvneVan.PrecisionLaserTemplator.StartupActivities;
using EvneVan.PrecisionLaserTemplator.View;

namespace EvneVan.PrecisionLaserTemplator
{
    public static class Program
    {
        /// <summary>
        /// Switches: /skipupdate, /encrypt (encryption utility mode), /showsavedetails, /debug.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // WinForms requires both calls before any window is created, so they come before the
            // splash screen.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AbstractStartupActivity.LoadSettings = ReadSwitches(args);

            SplashScreen splashScreen = new SplashScreen();
            splashScreen.Show();
            RunStartupActivities(splashScreen);
            // Throws a NullReferenceException if no startup activity has set
            // PresenterContext.ViewProvider.
            PresenterContext.ViewProvider.CloseSplashScreen();

            Application.Run(new MainForm());
        }

        public static AppLoadSettings ReadSwitches(string[] args)
        {
            AppLoadSettings settings = new AppLoadSettings();
            foreach (string arg in args)
            {
                // Every leading slash or dash is stripped and case is ignored, so "/SkipUpdate",
                // "-skipupdate" and "--SKIPUPDATE" all match; unknown switches are silently
                // ignored.
                switch (arg.TrimStart('/', '-').ToLowerInvariant())
                {
                    case "skipupdate": settings.SkipUpdate = true; break;
                    case "encrypt": settings.CreateEncrypt = true; break;
                    case "showsavedetails": settings.ShowSaveDetails = true; break;
                    case "debug": settings.DebugMode = true; break;
                }
            }
            return settings;
        }

        /// <summary>
        /// Runs the startup activities in order, showing each one's name on the splash screen
        /// while it is open.
        /// </summary>
        public static void RunStartupActivities(SplashScreen splashScreen)
        {
            AbstractStartupActivity[] activities =
            {
                new CreateViewProviderStartupActivity(splashScreen),
                new DropInStartupActivity(splashScreen),
                new LoadEncrytptionSettingsStartupActivity(splashScreen),
                new EncrytptionUtilityModeStartupActivity(splashScreen),
                new GetItextSharpActivity(splashScreen),
                new LoadEstimateSettingsStartupActivity(splashScreen)
            };
            foreach (AbstractStartupActivity activity in activities)
            {
                // The splash name is shown only while the form is still alive, but the activity
                // runs either way.
                if (splashScreen != null && !splashScreen.IsDisposed)
                    splashScreen.ShowActivity(activity.ActivityName);
                activity.Execute();
            }
        }
    }
}
