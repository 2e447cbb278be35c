/*
 * Renders a template's pages into one bitmap for preview. Each page gets a column of equal width,
 * and the extents of its objects set a scale and pan that fit it into that cell. Each object then
 * draws itself through TemplateObject.Draw with those values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// A drawing read from or written to a DXF file (see Domain.DXFAdapter); its pages are those
    /// of TemplateData.
    /// </summary>
    public class DXFFile
    {
        public TemplateData TemplateData { get; set; }

        /// <summary>
        /// Draws the pages side by side on white, each scaled to fit its share of the image with a
        /// border of 4 pixels plus margin.
        /// </summary>
        public Image DrawDxf(int width, int height, double margin = 0.0, bool dashed = false, bool currentPageOnly = false)
        {
            // Clamping to 1 keeps Bitmap from rejecting a zero or negative size, but cellWidth
            // below still uses the raw width.
            Bitmap image = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            // With currentPageOnly the current page alone fills the whole width as a single cell.
            List<Page> pages = currentPageOnly ? new List<Page>() { TemplateData.CurrentPage } : TemplateData.Pages;
            // Max with 1 avoids dividing by zero when there are no pages; a width of 600 with 3
            // pages gives cells of 200.
            double cellWidth = (double)width / Math.Max(pages.Count, 1), border = 4 + margin;
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                for (int i = 0; i < pages.Count; i++)
                {
                    List<TemplateObject> objects = TemplateData.DataObjects(pages[i]).ToList();
                    List<double[]> extents = objects.SelectMany(Extents).ToList();
                    // A page with nothing measurable is left blank, because Min and Max over an
                    // empty list would throw.
                    if (extents.Count == 0) continue;
                    double minX = extents.Min(p => p[0]), maxX = extents.Max(p => p[0]);
                    double minY = extents.Min(p => p[1]), maxY = extents.Max(p => p[1]);
                    // Taking the smaller of the two fits keeps the aspect ratio, and 1e-6 stops a
                    // zero span (a single point or a flat line) from dividing by zero. With a cell
                    // of 200, a border of 4 and a span 10 wide, the horizontal fit is (200 - 8) /
                    // 10 = 19.2.
                    double scale = Math.Min((cellWidth - 2 * border) / Math.Max(maxX - minX, 1e-6), (height - 2 * border) / Math.Max(maxY - minY, 1e-6));
                    // Moves the middle of the extents to the middle of column i; with i = 1 and
                    // cells of 200 it lands at x = 300.
                    float panX = (float)(cellWidth * (i + 0.5) - (minX + maxX) / 2 * scale);
                    float panY = (float)(height / 2.0 + (minY + maxY) / 2 * scale);
                    foreach (TemplateObject templateObject in objects)
                    {
                        templateObject.Draw(graphics, scale, panX, panY, dashed);
                    }
                }
            }
            return image;
        }

        /// <summary>
        /// Only lines, circles and points add extents. Arcs derive from TemplateCircle and so count
        /// as their full circle, and every other object adds nothing.
        /// </summary>
        private static IEnumerable<double[]> Extents(TemplateObject templateObject)
        {
            if (templateObject is TemplateLine line)
                return new[] { new[] { line.Point1.X, line.Point1.Y }, new[] { line.Point2.X, line.Point2.Y } };
            if (templateObject is TemplateCircle circle)
                return new[] { new[] { circle.CenterX - circle.Radius, circle.CenterY - circle.Radius }, new[] { circle.CenterX + circle.Radius, circle.CenterY + circle.Radius } };
            if (templateObject is TemplatePoint point)
                return new[] { new[] { point.X, point.Y } };
            return new double[0][];
        }
    }
}
