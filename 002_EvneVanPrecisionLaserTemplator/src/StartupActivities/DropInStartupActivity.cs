namespace EvneVan.PrecisionLaserTemplator.StartupActivities
{
    using System.IO;

    using EvneVan.PrecisionLaserTemplator.View;
    using EvneVan.PrecisionLaserTemplator.Presenter;

    /// <summary>
    /// Creates the drop ins directory
    /// </summary>
    public class DropInStartupActivity : AbstractStartupActivity
    {
        /// <summary>
        /// Initializes the startup activity that creates the DropIns directory
        /// </summary>
        /// <param name="splashScreen">The splash screen.</param>
        public DropInStartupActivity(SplashScreen splashScreen) 
            : base(splashScreen) { }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            // Copies only when DropInFolderExists is false and the target directory is also
            // absent, so an existing copy is never overwritten.
            if (!PresenterContext.DropInFolderExists())
            {
                if (!Directory.Exists(PresenterContext.AccessibleDropInLocation))
                {
                    CopyDirectory(PresenterContext.AccessibleDropInLocation, PresenterContext.DropInLocation);
                }
            }
        }

        /// <summary>
        /// The first argument is the destination. Files are copied before subfolders, recursing to
        /// any depth. File.Copy throws if a target file already exists.
        /// </summary>
        private static void CopyDirectory(string destFolder, string SourceFolder)
        {
            Directory.CreateDirectory(destFolder);

            foreach (string file in Directory.GetFiles(SourceFolder))
            {
                FileInfo sourceFile = new FileInfo(file);

                File.Copy(Path.Combine(SourceFolder, sourceFile.Name), Path.Combine(destFolder, sourceFile.Name));
            }

            foreach (string destinationDir in Directory.GetDirectories(SourceFolder))
            {
                DirectoryInfo sourceDir = new DirectoryInfo(destinationDir);

                // Recurses with the matching child folder on both sides, keeping the relative
                // layout.
                CopyDirectory(Path.Combine(destFolder, sourceDir.Name), Path.Combine(SourceFolder, sourceDir.Name));
            }
        }

        /// <summary>
        /// Gets the name of the activity.
        /// </summary>
        /// <value>The name of the activity.</value>
        public override string ActivityName
        {
            get { return "Move Drop Ins to Accessible Location"; }
        }
    }
}
