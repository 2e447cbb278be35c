namespace EvneVan.PrecisionLaserTemplator.Utility
{
    /// <summary>
    /// Contains toolbar icon images.
    /// </summary>
    public static class ImageUtility
    {
        /// <summary>
        /// Gets the QuickAction icon image.
        /// </summary>
        public static System.Drawing.Image QuickAction { get { return Properties.Resources.Quick_Actions; } }

        /// <summary>
        /// Gets the Open icon image.
        /// </summary>
        public static System.Drawing.Image Open { get { return Properties.Resources.folder; } }

        /// <summary>
        /// Gets the Save icon image.
        /// </summary>
        public static System.Drawing.Image Save { get { return Properties.Resources.disk_blue; } }

        /// <summary>
        /// Gets the SaveAs icon image.
        /// </summary>
        public static System.Drawing.Image SaveAs { get { return Properties.Resources.save_as; } }

        /// <summary>
        /// Gets the ZoomIn icon image.
        /// </summary>
        public static System.Drawing.Image ZoomIn { get { return Properties.Resources.navigate_plus; } }

        /// <summary>
        /// Gets the ZoomOut icon image.
        /// </summary>
        public static System.Drawing.Image ZoomOut { get { return Properties.Resources.navigate_minus; } }

        /// <summary>
        /// Gets the Laser icon.
        /// </summary>
        public static System.Drawing.Icon Laser { get { return Properties.Resources.laserpointer; } }

        /// <summary>
        /// Gets the Undo icon image.
        /// </summary>
        public static System.Drawing.Image Undo { get { return Properties.Resources.undo; } }

        /// <summary>
        /// Gets the Redo icon image.
        /// </summary>
        public static System.Drawing.Image Redo { get { return Properties.Resources.redo; } }

        /// <summary>
        /// Gets the Erase icon image.
        /// </summary>
        public static System.Drawing.Image Erase { get { return Properties.Resources.Erase; } }

        /// <summary>
        /// Gets the Color icon image.
        /// </summary>
        public static System.Drawing.Image Color { get { return Properties.Resources.colors; } }

        /// <summary>
        /// Gets the Measure icon image.
        /// </summary>
        public static System.Drawing.Image Measure { get { return Properties.Resources.Distance; } }

        /// <summary>
        /// Gets the Exit icon image.
        /// </summary>
        public static System.Drawing.Image Exit { get { return Properties.Resources.exit; } }

        /// <summary>
        /// Gets the About icon image.
        /// </summary>
        public static System.Drawing.Image About { get { return Properties.Resources.about; } }

        /// <summary>
        /// Gets the Help icon image.
        /// </summary>
        public static System.Drawing.Image Help { get { return Properties.Resources.help2; } }

        /// <summary>
        /// Gets the ColorIcon icon.
        /// </summary>
        public static System.Drawing.Icon ColorIcon { get { return Properties.Resources.colors1; } }

        /// <summary>
        /// Gets the Rotate icon image.
        /// </summary>
        public static System.Drawing.Image Rotate { get { return Properties.Resources.Rotate1; } }

        /// <summary>
        /// Gets the ZoomClear icon image.
        /// </summary>
        public static System.Drawing.Image ZoomClear { get { return Properties.Resources.fit_to_size; } }

        /// <summary>
        /// Gets the Information icon image.
        /// </summary>
        public static System.Drawing.Image Information { get { return Properties.Resources.information; } }

        /// <summary>
        /// Gets the ObjectInformation icon image.
        /// </summary>
        public static System.Drawing.Image ObjectInformation { get { return Properties.Resources.object_information; } }

        /// <summary>
        /// Gets the Error icon image.
        /// </summary>
        public static System.Drawing.Image Error { get { return Properties.Resources.error; } }

        /// <summary>
        /// Gets the Note icon image.
        /// </summary>
        public static System.Drawing.Image Note { get { return Properties.Resources.note_information; } }

        /// <summary>
        /// Gets the OpenIcon icon.
        /// </summary>
        public static System.Drawing.Icon OpenIcon { get { return Properties.Resources.OpenIcon; } }

        /// <summary>
        /// Gets the SaveAsIcon icon.
        /// </summary>
        public static System.Drawing.Icon SaveAsIcon { get { return Properties.Resources.SaveAsIcon; } }

        /// <summary>
        /// Gets the Import icon.
        /// </summary>
        public static System.Drawing.Icon ImportIcon { get { return Properties.Resources.ImportIcon; } }

        /// <summary>
        /// Gets the Circle icon.
        /// </summary>
        public static System.Drawing.Icon CircleIcon { get { return Properties.Resources.shape_circle; } }

        /// <summary>
        /// Gets the CustomBox icon.
        /// </summary>
        public static System.Drawing.Icon CustomBoxIcon { get { return Properties.Resources.shape_rectangle; } }

        /// <summary>
        /// Gets the ManuCross icon.
        /// </summary>
        public static System.Drawing.Icon ManuCrossIcon { get { return Properties.Resources.ManualCross; } }

        /// <summary>
        /// Gets the AutoFillet icon image.
        /// </summary>
        public static System.Drawing.Image AutoFillet { get { return Properties.Resources.Auto_Fillet; } }

        /// <summary>
        /// Gets the Fillet icon image.
        /// </summary>
        public static System.Drawing.Image Fillet { get { return Properties.Resources.Fillet; } }

        /// <summary>
        /// Gets the Offset icon image.
        /// </summary>
        public static System.Drawing.Image Offset { get { return Properties.Resources.Offset; } }

        /// <summary>
        /// Gets the Extend icon image.
        /// </summary>
        public static System.Drawing.Image Extend { get { return Properties.Resources.Extend; } }

        /// <summary>
        /// Gets the EraseSegment icon image.
        /// </summary>
        public static System.Drawing.Image EraseSegment { get { return Properties.Resources.Erase; } }

        /// <summary>
        /// Gets the Line icon image.
        /// </summary>
        public static System.Drawing.Image Line { get { return Properties.Resources.Draw_Line; } }

        /// <summary>
        /// Gets the Dimensions icon image.
        /// </summary>
        public static System.Drawing.Image Dimensions { get { return Properties.Resources.Dimensions; } }

        /// <summary>
        /// Gets the Import icon image.
        /// </summary>
        public static System.Drawing.Image Import { get { return Properties.Resources.Dropins; } }

        /// <summary>
        /// Gets the Job Info icon.
        /// </summary>
        public static System.Drawing.Icon JobInfo { get { return Properties.Resources.JobInfo; } }
    }
}
