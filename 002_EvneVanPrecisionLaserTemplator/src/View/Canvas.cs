using System;
using System.Windows.Forms;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// The Canvas class extends the PictureBox and allows us to load graphics onto a WinForm.  Since this class extends
    /// the PictureBox we can also draw onto this class object.  ShowThumbnail adds a small preview of the
    /// current image to the control.
    /// </summary>
    public class Canvas : PictureBox
    {
        #region ShowThumbnail

        /// <summary>
        /// ShowThumbnail draws a new PictureBox into our personal version of the PictureBox class
        /// and sizes it to 15 percent of the dimensions of the control.  We then create a new image
        /// and set the size of it to 15% of the underlying image.  We then set our thumbnail image
        /// to our new image and attach it to our underlying control.
        /// </summary>
        public void ShowThumbnail()
        {
            // create new PictureBox called thumbnail and set properties
            PictureBox thumbnail = new PictureBox();
            // A Fixed3D border frames the preview so it stands apart from the image underneath.
            thumbnail.BorderStyle = BorderStyle.Fixed3D;
            // The box is 15 percent of the control's current size, for example 400x300 gives
            // 60x45; it is not resized if the control later changes size.
            thumbnail.Height = (int)Math.Round(this.Height * 0.15);
            thumbnail.Width = (int)Math.Round(this.Width * 0.15);

            // create new size for thumbnail that will be new source image
            int newH = (int)Math.Round(Image.Height * 0.15);
            // Source size is 15 percent of the image, not of the control, so a 2000x1000 image
            // becomes a 300x150 thumbnail image, while the control box may be a different size.
            // Round then cast, so 0.15 of a 3-pixel image gives 0.
            int newW = (int)Math.Round(Image.Width * 0.15);

            // set image for thumbnail to our new source image
            thumbnail.Image = Image.GetThumbnailImage(newW, newH, ThumbnailCallback, IntPtr.Zero);


            // add event for clicking on the thumbnail
            thumbnail.Click += new EventHandler(thumbnail_Click);

            // add the thumbnail to the form
            this.Controls.Add(thumbnail);
        }

        #endregion

        #region thumbnail_Click

        /// <summary>
        /// if the thumbnail is clicked we create a new bitmap image and we rotate the 
        /// image 90 degrees and flip it horizontally.  We then replace the thumbnail image with this rotated
        /// thumbnail image. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void thumbnail_Click(object sender, EventArgs e)
        {
            // cast the sender object to a PictureBox
            PictureBox thumbNail = sender as PictureBox;

            // if the event signals to us that the thumbnail is a PictureBox
            if (thumbNail != null)
            {
                // create a new Bitmaap and set equal to the ThumbImage
                Image myImage = new Bitmap(thumbNail.Image);

                 
                // rotate the image by 90 degrees and flip it horizontally
                myImage.RotateFlip(RotateFlipType.Rotate90FlipX);

                // suspend the PictureBox and our winform
                this.SuspendLayout();
                // Both this control and the thumbnail are suspended so the image swap causes a
                // single layout pass; each ResumeLayout must pair with its SuspendLayout.
                thumbNail.SuspendLayout();

                // if the image is not null
                if (thumbNail.Image != null)
                {
                    // dispose of the thumbnail image to release resources
                    thumbNail.Image.Dispose();
                }
                
                // the thumbnail image is set to the new myImage bitmap
                thumbNail.Image = myImage;
                
                // resume the PictureBox and the Winform
                thumbNail.ResumeLayout();
                // Each call to ShowThumbnail adds another thumbnail control with its own Click
                // handler, and every thumbnail shares this one handler.
                this.ResumeLayout();

            }
        }

        #endregion

        #region ThumbnailCallback

        /// <summary>
        /// Delegate method for thumbnail resizing
        /// </summary>
        /// <returns>returns boolean true</returns>
        public static bool ThumbnailCallback()
        {
            // GetThumbnailImage requires this abort callback, and returning true never stops it.
            return true;
        }

        #endregion
    }
}
