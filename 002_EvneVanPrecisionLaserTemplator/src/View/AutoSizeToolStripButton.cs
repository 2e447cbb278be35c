/*
 * A fixed-size toolstrip button that, while painting, swaps in a smaller font when its text would
 * exceed 95% of its width, then restores the original font. The _paintingControl flag is set for
 * the whole of OnPaint, so these temporary font swaps are not passed on as font-change events.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.View
{
    class AutoSizeToolStripButton : ToolStripButton
    {
        public bool _paintingControl = false;

        public AutoSizeToolStripButton()
        {
            // With AutoSize off, the button keeps its set width and the text is shrunk instead of
            // the button growing.
            this.AutoSize = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            _paintingControl = true;
            try
            {
                // Start with the base font 

                Font font = this.Font;

                // Now get the size with that font

                SizeF size = e.Graphics.MeasureString(this.Text, font);

                double allowedWidth = this.Size.Width * 0.95;

                // Too wide? Make the font smaller

                if (size.Width > allowedWidth)
                {
                    // For example, a 9pt font measuring 120px in an 80px button (76px allowed)
                    // gives 9 / 120 * 76 = 5.7pt.
                    double shrunk = this.Font.Size / size.Width * allowedWidth;

                    Font smaller = new Font(font.FontFamily, (float)shrunk, font.Style);

                    this.Font = smaller;
                }
                base.OnPaint(e);
                // The fonts are compared by reference, so a font was swapped only if the text was
                // too wide.
                if ((object)this.Font != (object)font)
                {
                    this.Font.Dispose();
                    this.Font = font;
                }
            }
            finally
            {
                // The flag is cleared even if painting throws.
                _paintingControl = false;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // Font changes made during OnPaint are ignored here.
            if (!_paintingControl)
            {
                base.OnFontChanged(e);
            }
        }
    }
}
