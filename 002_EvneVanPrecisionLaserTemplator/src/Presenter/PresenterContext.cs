using System.IO;
using System.Text;
using System.Windows.Forms;
using AdvancedUpdate;
using EvneVan.PrecisionLaserTemplator.Domain;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.View;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// What the whole program shares: the main window and its template, the settings, and the
    /// folders. Folders under application data build on the update tool's
    /// FileUpdateCtrl.ApplicationDataPath, so both parts use one place.
    /// </summary>
    public static class PresenterContext
    {
        private static UserSettings _userSettings;
        private static UserStatistics _userStatistics;
        private static string _applicationPath;

        public static MainForm MainForm { get; set; }

        public static Template MainTemplate { get; set; }

        public static ViewProvider ViewProvider { get; set; }

        public static EstimateSettings CurrentEstimateSettings { get; set; }

        /// <summary>
        /// Read from its file on first use; a new UserSettings when there is no file.
        /// </summary>
        public static UserSettings UserSettings
        {
            get { return _userSettings ?? (_userSettings = DomainFactory.Open<UserSettings>(UserSettingsPath)); }
            set { _userSettings = value; }
        }

        /// <summary>
        /// Read from its file on first use.
        /// </summary>
        public static UserStatistics UserStatistics
        {
            get { return _userStatistics ?? (_userStatistics = DomainFactory.Open<UserStatistics>(UserStatisticsPath)); }
            set { _userStatistics = value; }
        }

        /// <summary>
        /// The program's folder; tests point it elsewhere.
        /// </summary>
        public static string ApplicationPath
        {
            get { return _applicationPath ?? Application.StartupPath; }
            set { _applicationPath = value; }
        }

        /// <summary>
        /// The drop-ins shipped in the program's folder.
        /// </summary>
        public static string DropInLocation
        {
            get { return Path.Combine(ApplicationPath, "Drop-Ins"); }
        }

        /// <summary>
        /// Where the user's copy of the drop-ins lives, as the update tool also unpacks them.
        /// </summary>
        public static string AccessibleDropInLocation
        {
            get { return FileUpdateCtrl.AccessibleDropInLocation; }
        }

        /// <summary>
        /// True when there is nothing to copy: the accessible copy is there already, or the
        /// program ships no drop-ins.
        /// </summary>
        public static bool DropInFolderExists()
        {
            return Directory.Exists(AccessibleDropInLocation) || !Directory.Exists(DropInLocation);
        }

        public static string UserDocuments
        {
            get { return Directory.CreateDirectory(Path.Combine(FileUpdateCtrl.ApplicationDataPath, "Documents")).FullName; }
        }

        public static string AutoSavePath
        {
            get { return Directory.CreateDirectory(Path.Combine(FileUpdateCtrl.ApplicationDataPath, "AutoSave")).FullName; }
        }

        public static string TempApplicationDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(FileUpdateCtrl.ApplicationDataPath, "Temp")).FullName; }
        }

        public static string AdditionalJobItemFilesFolder
        {
            get { return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "AdditionalJobItems"); }
        }

        public static string UserSettingsPath
        {
            get { return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "UserSettings.txt"); }
        }

        public static string UserStatisticsPath
        {
            get { return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "UserStatistics.txt"); }
        }

        public static string EstimateSettingsPath
        {
            get { return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "estimate.txt"); }
        }

        public static string EncryptionSettingsPath
        {
            get { return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "LT55.encrypt"); }
        }

        public static string DecryptionSettingsPath
        {
            get { return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "LT55.decrypt"); }
        }

        public static string ErrorLogPath
        {
            get { return Path.Combine(FileUpdateCtrl.ApplicationDataPath, "Error.log"); }
        }

        public static Encoding GetTextEncoding()
        {
            return Encoding.UTF8;
        }
    }
}
