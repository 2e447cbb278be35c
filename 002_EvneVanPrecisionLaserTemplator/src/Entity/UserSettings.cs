/*
 * Holds the user's settings with their starting values; a UserSettingDisplay mark tells the
 * options window which input to show for that property. String settings start empty rather than
 * null, and the device connection starts at the local loopback address on port 5050.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// The user's settings. UserSettingsAdapter saves the properties it can write as text; those
    /// marked Browsable(false) only live while the program runs.
    /// </summary>
    public class UserSettings
    {
        public UserSettings()
        {
            CurrentColor = Color.Black;
            // Empty rather than null, so a fresh instance already has a string value for each of
            // these settings.
            SaveLocation = string.Empty;
            PrependToPDFDescription = string.Empty;
            PrependToPDFFile = string.Empty;
            DeviceAddress = "127.0.0.1";
            DevicePort = 5050;
        }

        public Color CurrentColor { get; set; }

        [UserSettingDisplay(DisplayType.Directory)]
        public string SaveLocation { get; set; }

        public bool IsEncrypted { get; set; }

        [UserSettingDisplay(DisplayType.String)]
        public string PrependToPDFDescription { get; set; }

        [UserSettingDisplay(DisplayType.File)]
        public string PrependToPDFFile { get; set; }

        [UserSettingDisplay(DisplayType.String)]
        public string DeviceAddress { get; set; }

        [UserSettingDisplay(DisplayType.Numeric)]
        public int DevicePort { get; set; }

        [Browsable(false)]
        public bool LT3DEncoderConnected { get; set; }

        [Browsable(false)]
        public bool OpeningForFileSelection { get; set; }

        /// <summary>
        /// No starting value is set here, unlike the other settings.
        /// </summary>
        public EncryptionSettings EncryptionSettings { get; set; }

        [Browsable(false)]
        public string Password { get; set; }

        /// <summary>
        /// False for a null or empty path without touching the disk, and also false when the path
        /// names no existing file.
        /// </summary>
        public bool HasFileToPrependToPDF()
        {
            return !string.IsNullOrEmpty(PrependToPDFFile) && File.Exists(PrependToPDFFile);
        }
    }
}
