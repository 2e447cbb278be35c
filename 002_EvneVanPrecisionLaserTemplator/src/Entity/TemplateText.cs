/*
 * Places a string on the page at a TemplatePoint; picking, snapping and scaling all go through
 * Location alone. Drawing writes the text in a fixed 9-point sans-serif font with its top-left
 * corner at Location's screen position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    [Serializable]
    public class TemplateText : TemplateObject
    {
        public TemplateText(string text, TemplatePoint location)
        {
            Text = text;
            Location = location;
        }

        public string Text { get; set; }

        public TemplatePoint Location { get; set; }

        public override double DistanceTo(double x, double y)
        {
            return Location.DistanceTo(x, y);
        }

        public override IEnumerable<TemplatePoint> SnapPoints()
        {
            yield return Location;
        }

        /// <summary>
        /// Only the anchor moves; the font size is not changed by a scale factor.
        /// </summary>
        public override void Scale(double factor)
        {
            Location.Scale(factor);
        }

        public override void Draw(Graphics graphics, double scale, float panX, float panY, bool dashed)
        {
            // The brush takes the pen's colour, so the text uses the same palette colour that
            // CreatePen picks for lines.
            using (Pen pen = CreatePen(dashed))
            using (Brush brush = new SolidBrush(pen.Color))
            using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
            {
                graphics.DrawString(Text, font, brush, ToScreen(Location.X, Location.Y, scale, panX, panY));
            }
        }
    }
}
