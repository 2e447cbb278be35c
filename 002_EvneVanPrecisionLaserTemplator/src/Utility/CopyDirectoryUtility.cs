/*
 * Copies a whole folder tree from SourceFolder to DestFolder, creating each destination folder it
 * needs. Start catches and logs any error from the recursive copy, so callers never see an
 * exception. Within the recursion, a failure on a single file is logged and skipped. A failure
 * while listing or creating a folder stops the remaining copy.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public class CopyDirectoryUtility
    {
        public string SourceFolder { get; set; }
        public string DestFolder { get; set; }

        public CopyDirectoryUtility(string sourceFolder, string destFolder)
        {
            this.SourceFolder = sourceFolder;
            this.DestFolder = destFolder;
        }
        public void Start()
        {
            try
            {
                // An error escaping here stops every remaining file and subfolder. It is logged,
                // and Start returns normally.
                CopyDirectory(SourceFolder, DestFolder);
            }
            catch(Exception ex)
            {
                UserMessage.SaveExceptionToLog(ex);
            }
        }

        /// <summary>
        /// The parameters change at each level of recursion. The SourceFolder and DestFolder
        /// properties are read only once, by Start.
        /// </summary>
        private void CopyDirectory(string souceFolder, string destFolder)
        {
            DirectoryInfo fromFolder = new DirectoryInfo(souceFolder);
            DirectoryInfo toFolder = new DirectoryInfo(destFolder);
            // The destination must exist before the files below are copied into it.
            if (!toFolder.Exists)
            {
                toFolder.Create();
            }
          
            //copy files.
             foreach (FileInfo fi in fromFolder.GetFiles())
             {
                 string newFileName = Path.Combine(toFolder.FullName, fi.Name);

                 try
                 {
                     // Existing files with the same name are overwritten. A failed file is written
                     // to the error log and skipped, so the other files still copy.
                     fi.CopyTo(newFileName, true);
                 }

                 catch (Exception ex)
                 {
                     UserMessage.SaveExceptionToLog(ex);
                 }
             }

                //copy directories
             foreach (DirectoryInfo d in fromFolder.GetDirectories())
             {
                 // Each subfolder is copied under the same name, so Source\a\b ends up as
                 // Dest\a\b.
                 CopyDirectory(d.FullName, Path.Combine(toFolder.FullName, d.Name));
             }
        }
    }
}
