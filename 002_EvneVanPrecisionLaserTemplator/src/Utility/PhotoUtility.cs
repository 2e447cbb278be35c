/*
 * Lists image files in the job's folder that do not yet have a matching template page, ordered by
 * creation time with the oldest first. The folder is the job save path when that folder exists,
 * otherwise the template's temporary image location. With neither set, or with a missing folder,
 * the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;
using System.IO;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class PhotoUtility
    {
        // find photos that have no page yet
        public static List<string> GetCurrentPhotos(TemplateData template)
        {
            string imageLocation = string.Empty;
            if (template.JobInfo != null && !string.IsNullOrEmpty(template.JobInfo.SavePath) && Directory.Exists(template.JobInfo.SavePath))
            {
                imageLocation = template.JobInfo.SavePath;
            }
            else if (!string.IsNullOrEmpty(template.TempImageLocation))
            {
                imageLocation = template.TempImageLocation;
            }

            List<string> results = new List<string>();

            if (!string.IsNullOrEmpty(imageLocation))
            {
                if (!Directory.Exists(imageLocation))
                {
                    return results;
                }

                DirectoryInfo dir = new DirectoryInfo(imageLocation);
                FileInfo[] files = dir.GetFiles();
                var orderedFiles = files.OrderBy(f => f.CreationTime).ToList();
                foreach (FileInfo file in orderedFiles)
                {
                    // Only .png, .jpg and .bmp files count, in any letter case, and other files in
                    // the folder are ignored.
                    if (file.Extension.ToLower() == ".png" || file.Extension.ToLower() == ".jpg" || file.Extension.ToLower() == ".bmp")
                    {
                        // if there is a page named {photo name}.jpg then dont add it yet because a photo has been created
                        // for it.  If not then this is a photo that needs to be added
                        bool alreadyCreated = false;
                        foreach (Page page in template.Pages)
                        {
                            // A match needs the page name plus ".jpg", ignoring case. For a page
                            // "Kitchen", only "kitchen.jpg" is skipped, while "Kitchen.png" is
                            // still returned.
                            if (file.Name.ToLower() == page.Name.ToLower() + ".jpg")
                            {
                                alreadyCreated = true;
                                break;
                            }
                        }
                        if (!alreadyCreated)
                        {
                            // Full paths are returned, and PrintPageUtility uses them as the tags
                            // of photo print pages.
                            results.Add(file.FullName);
                        }
                    }
                }
            }
            return results;
        }
    }
}
