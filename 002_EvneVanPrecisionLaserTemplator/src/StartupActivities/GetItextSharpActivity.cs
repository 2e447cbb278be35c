namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using System;
    using System.IO;

    using EvneVan.PrecisionLaserTemplator.Presenter;
    using EvneVan.PrecisionLaserTemplator.Utility;
    using EvneVan.PrecisionLaserTemplator.View;

    /// <summary>
    /// Downloads the iTextSharp DLL if it doesn't exist
    /// </summary>
    public class GetItextSharpActivity : AbstractStartupActivity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetItextSharpActivity"/> class.
        /// </summary>
        /// <param name="splashScreen">The splash screen.</param>
        public GetItextSharpActivity(SplashScreen splashScreen) : base(splashScreen) { }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            try
            {
                string fullName = Path.Combine(PresenterContext.ApplicationPath, "itextsharp.dll");
                // Downloads only when the file is missing from the application folder; an existing
                // file is never refreshed.
                if (!File.Exists(fullName))
                {
                    DownloadUtility.DownloadFile("itextsharp.dll");
                }
            }
            catch(Exception e)
            {
                // Any failure is only logged, so startup goes on without the library.
                UserMessage.SaveExceptionToLog(e);
            }
        }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <value>The name of the activity.</value>
        public override string ActivityName
        {
            get { return "Get iTextSharp.dll"; }
        }
    }
}
