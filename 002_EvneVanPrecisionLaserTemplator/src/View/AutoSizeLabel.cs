/*
 * A label that, when AutoSize is off, draws its own text and shrinks the font so the text fits
 * within 95% of the control's width; with AutoSize on it falls back to the standard label
 * painting. OnPaint turns TextAlign into horizontal and vertical string alignments through the two
 * helpers, measures the text, then draws it over the whole control area.
 */
using System.Windows.Forms;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.View
{
    public class AutoSizeLabel : System.Windows.Forms.Label
    {
        public AutoSizeLabel()
        {
            // UserPaint routes drawing through OnPaint, and ResizeRedraw repaints on every resize
            // so the font scale is recomputed for the new width.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            if (AutoSize)
            {
                base.OnPaint(e);
            }
            else
            {
                using (StringFormat s = new StringFormat())
                {
                    s.Alignment = GetHAlignment();
                    s.LineAlignment = GetVAlignment();
                    s.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
                    Font font = Font;

                    using (Pen p = new Pen(ForeColor))
                    {

                        SizeF size = e.Graphics.MeasureString(Text, font);

                        double allowedWidth = Size.Width * 0.95;
                        if (size.Width > allowedWidth)
                        {
                            // Assumes the text width grows in proportion to font size; for
                            // example, a 10pt font measuring 200px in a 100px control (95px
                            // allowed) gives 10 / 200 * 95 = 4.75pt.
                            double scale = Font.Size / size.Width * allowedWidth;
                            font = new Font(font.FontFamily, (float)scale, font.Style);
                        }

                        e.Graphics.DrawString(Text, font, p.Brush, new RectangleF(ClientRectangle.Left, ClientRectangle.Top, this.Width, this.Height), s);

                        // Only the temporary scaled font is disposed, because the control's own
                        // Font must stay usable.
                        if ((object)font != (object)Font)
                        {
                            font.Dispose();
                        }
                    }
                }
            }
        }

        private StringAlignment GetVAlignment()
        {
            switch (TextAlign)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return StringAlignment.Center;

                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    return StringAlignment.Near;


            }
            // The bottom row and any other value fall through to Far, the bottom edge.
            return StringAlignment.Far;
        }

        private StringAlignment GetHAlignment()
        {
            switch (TextAlign)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return StringAlignment.Center;

                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:
                    return StringAlignment.Near;

            }
            // The right column and any other value fall through to Far, the right edge.
            return StringAlignment.Far;
        }
    }
}
