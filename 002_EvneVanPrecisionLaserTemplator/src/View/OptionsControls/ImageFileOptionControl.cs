/*
 * A taller settings row that previews an image file kept under the application data folder and
 * lets the user replace it. Browsing copies the chosen picture over that file and reloads the
 * preview. The preview is loaded in the constructor and after each copy, and stays empty while the
 * file does not exist.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AdvancedUpdate;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.View.OptionsControls
{
    /// <summary>
    /// Shows the attribute's image file; the browse button copies a chosen image over it.
    /// </summary>
    public class ImageFileOptionControl : LabelOptionControl
    {
        private readonly string _path;

        public ImageFileOptionControl(string labelTag, UserSettingDisplayAttribute attribute)
            : base(labelTag, attribute)
        {
            _path = Path.Combine(FileUpdateCtrl.ApplicationDataPath, attribute.FileName);
            PictureBox1 = new PictureBox();
            PictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            // Raised from the base row's 26 px so the zoomed preview has room.
            Height = 80;
            AddButton("...", Browse_Click);
            AddInput(PictureBox1);
            LoadImage();
        }

        public PictureBox PictureBox1 { get; private set; }

        private void LoadImage()
        {
            // Read through memory so the file is not locked and can be replaced later.
            if (File.Exists(_path))
            {
                // Image.FromStream needs its stream open for the image's lifetime, so the
                // MemoryStream is left undisposed on purpose.
                PictureBox1.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(_path)));
            }
        }

        private void Browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The filter only limits what the dialog lists; the copy keeps _path's name
                // whatever the chosen format.
                dialog.Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Overwriting works because LoadImage read the old file through memory and
                    // left no lock on it.
                    File.Copy(dialog.FileName, _path, true);
                    LoadImage();
                }
            }
        }
    }
}
