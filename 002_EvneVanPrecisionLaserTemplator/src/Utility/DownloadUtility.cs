using System.IO;
using System.Net;
using EvneVan.PrecisionLaserTemplator.Presenter;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    /// <summary>
    /// Fetches program files from the update site into the program's folder.
    /// </summary>
    public static class DownloadUtility
    {
        public const string FilesUrl = "http://updates.example/files/";

        /// <summary>
        /// A failed download throws; WebClient leaves no partial file behind.
        /// </summary>
        public static void DownloadFile(string fileName)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(FilesUrl + fileName, Path.Combine(PresenterContext.ApplicationPath, fileName));
            }
        }
    }
}
