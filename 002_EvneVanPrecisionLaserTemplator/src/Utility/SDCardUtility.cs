using System;
using System.IO;
using System.Linq;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    /// <summary>
    /// Finds the SD card: the first removable drive that is ready. While an IgnoreLockedDrives
    /// scope is alive, removable drives whose folders cannot be read (a phone, for example) are
    /// passed over.
    /// </summary>
    public static class SDCardUtility
    {
        private static int _ignoreLockedDrives;

        public static bool SDCardPresent
        {
            get { return DriveInformation != null; }
        }

        public static string SDCardDrive
        {
            get { return DriveInformation?.RootDirectory.FullName; }
        }

        public static DriveInfo DriveInformation
        {
            get { return DriveInfo.GetDrives().FirstOrDefault(d => d.DriveType == DriveType.Removable && d.IsReady && (_ignoreLockedDrives == 0 || !IsLocked(d))); }
        }

        private static bool IsLocked(DriveInfo drive)
        {
            try
            {
                drive.RootDirectory.GetDirectories();
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public class IgnoreLockedDrives : IDisposable
        {
            public IgnoreLockedDrives()
            {
                _ignoreLockedDrives++;
            }

            public void Dispose()
            {
                _ignoreLockedDrives--;
            }
        }
    }
}
