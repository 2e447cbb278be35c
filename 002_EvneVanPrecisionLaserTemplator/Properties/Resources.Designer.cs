namespace EvneVan.PrecisionLaserTemplator.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the images and icons of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("EvneVan.PrecisionLaserTemplator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap Quick_Actions { get { return (Bitmap)ResourceManager.GetObject("Quick_Actions", Culture); } }
        internal static Bitmap folder { get { return (Bitmap)ResourceManager.GetObject("folder", Culture); } }
        internal static Bitmap disk_blue { get { return (Bitmap)ResourceManager.GetObject("disk_blue", Culture); } }
        internal static Bitmap save_as { get { return (Bitmap)ResourceManager.GetObject("save_as", Culture); } }
        internal static Bitmap navigate_plus { get { return (Bitmap)ResourceManager.GetObject("navigate_plus", Culture); } }
        internal static Bitmap navigate_minus { get { return (Bitmap)ResourceManager.GetObject("navigate_minus", Culture); } }
        internal static Bitmap undo { get { return (Bitmap)ResourceManager.GetObject("undo", Culture); } }
        internal static Bitmap redo { get { return (Bitmap)ResourceManager.GetObject("redo", Culture); } }
        internal static Bitmap Erase { get { return (Bitmap)ResourceManager.GetObject("Erase", Culture); } }
        internal static Bitmap colors { get { return (Bitmap)ResourceManager.GetObject("colors", Culture); } }
        internal static Bitmap Distance { get { return (Bitmap)ResourceManager.GetObject("Distance", Culture); } }
        internal static Bitmap exit { get { return (Bitmap)ResourceManager.GetObject("exit", Culture); } }
        internal static Bitmap about { get { return (Bitmap)ResourceManager.GetObject("about", Culture); } }
        internal static Bitmap help2 { get { return (Bitmap)ResourceManager.GetObject("help2", Culture); } }
        internal static Bitmap Rotate1 { get { return (Bitmap)ResourceManager.GetObject("Rotate1", Culture); } }
        internal static Bitmap fit_to_size { get { return (Bitmap)ResourceManager.GetObject("fit_to_size", Culture); } }
        internal static Bitmap information { get { return (Bitmap)ResourceManager.GetObject("information", Culture); } }
        internal static Bitmap object_information { get { return (Bitmap)ResourceManager.GetObject("object_information", Culture); } }
        internal static Bitmap error { get { return (Bitmap)ResourceManager.GetObject("error", Culture); } }
        internal static Bitmap note_information { get { return (Bitmap)ResourceManager.GetObject("note_information", Culture); } }
        internal static Bitmap Auto_Fillet { get { return (Bitmap)ResourceManager.GetObject("Auto_Fillet", Culture); } }
        internal static Bitmap Fillet { get { return (Bitmap)ResourceManager.GetObject("Fillet", Culture); } }
        internal static Bitmap Offset { get { return (Bitmap)ResourceManager.GetObject("Offset", Culture); } }
        internal static Bitmap Extend { get { return (Bitmap)ResourceManager.GetObject("Extend", Culture); } }
        internal static Bitmap Draw_Line { get { return (Bitmap)ResourceManager.GetObject("Draw_Line", Culture); } }
        internal static Bitmap Dimensions { get { return (Bitmap)ResourceManager.GetObject("Dimensions", Culture); } }
        internal static Bitmap Dropins { get { return (Bitmap)ResourceManager.GetObject("Dropins", Culture); } }

        internal static Icon laserpointer { get { return (Icon)ResourceManager.GetObject("laserpointer", Culture); } }
        internal static Icon colors1 { get { return (Icon)ResourceManager.GetObject("colors1", Culture); } }
        internal static Icon OpenIcon { get { return (Icon)ResourceManager.GetObject("OpenIcon", Culture); } }
        internal static Icon SaveAsIcon { get { return (Icon)ResourceManager.GetObject("SaveAsIcon", Culture); } }
        internal static Icon ImportIcon { get { return (Icon)ResourceManager.GetObject("ImportIcon", Culture); } }
        internal static Icon shape_circle { get { return (Icon)ResourceManager.GetObject("shape_circle", Culture); } }
        internal static Icon shape_rectangle { get { return (Icon)ResourceManager.GetObject("shape_rectangle", Culture); } }
        internal static Icon ManualCross { get { return (Icon)ResourceManager.GetObject("ManualCross", Culture); } }
        internal static Icon JobInfo { get { return (Icon)ResourceManager.GetObject("JobInfo", Culture); } }
    }
}
