/*
 * Pairs a DXF page file name with its Page and derives the matching image (.jpg) and .ord file
 * names by swapping out the .dxf extension.
 */
using EvneVan.PrecisionLaserTemplator.Entity;
using System;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public class DXFPageName
    {
        public DXFPageName(string pageName, Page page)
        {
            this.PageName = pageName;
            this.Page = page;
        }

        public string PageName { get; set; }
        public Page Page { get; set; }

        public string GetImageName()
        {
            return GetImageName(PageName);
        }

        public static string GetImageName(string dxfFileName)
        {
            // Replace is case-sensitive and removes every ".dxf" in the name. "plate.dxf" gives
            // "plate.jpg", while "PLATE.DXF" gives "PLATE.DXF.jpg".
            string name = dxfFileName.Replace(".dxf", "");
            return name + ".jpg";
        }

        public static string GetORDName(string dxfFileName)
        {
            // This follows the same rule as GetImageName, so "plate.dxf" gives "plate.ord".
            string name = dxfFileName.Replace(".dxf", "");
            return name + ".ord";
        }

        public string GetORDName()
        {
            return GetORDName(PageName);
        }
    }
}
