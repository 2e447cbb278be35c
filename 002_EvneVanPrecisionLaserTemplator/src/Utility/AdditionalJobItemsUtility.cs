/*
 * Checks for and loads the additional job item CSV files kept in the folder named by
 * PresenterContext.AdditionalJobItemFilesFolder. Both methods treat a missing folder as having no
 * files, returning false or an empty catalog rather than throwing. The catalog loader opens each
 * file through DomainFactory.
 */
using System;
using EvneVan.PrecisionLaserTemplator.Presenter;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Domain;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public class AdditionalJobItemsUtility
    {
        public static Boolean AdditionalJobItemFilesExist()
        {
            if (Directory.Exists(PresenterContext.AdditionalJobItemFilesFolder))
            {
                DirectoryInfo dir = new DirectoryInfo(PresenterContext.AdditionalJobItemFilesFolder);
                // Only the top level of the folder is searched, so CSV files in subfolders are not
                // counted.
                return dir.GetFiles("*.csv").Length > 0;
            }

            return false;
        }
        /// <summary>
        /// Gets the catalog of all additional job item files
        /// </summary>
        /// <returns>Catalog of additional job item files</returns>
        public static AdditionalJobItemsCatalog GetAdditionalJobItemsCatalog()
        {
            AdditionalJobItemsCatalog catalog = new AdditionalJobItemsCatalog();
            //check user folder

            if (Directory.Exists(PresenterContext.AdditionalJobItemFilesFolder))
            {
                DirectoryInfo dir = new DirectoryInfo(PresenterContext.AdditionalJobItemFilesFolder);

                foreach (FileInfo fi in dir.GetFiles("*.csv"))
                {
                    // No exception is caught here, so an error opening any one file ends the whole
                    // load.
                    AdditionalJobItemFile file = DomainFactory.Open<AdditionalJobItemFile>(fi.FullName);

                    catalog.Files.Add(file);
                }
            }

            return catalog;
        }
    }
}
