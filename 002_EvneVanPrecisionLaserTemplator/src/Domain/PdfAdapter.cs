/*
 * Renders a PDFFile's template to a Letter-size PDF with iTextSharp, one PDF page per template
 * page. Each page gets a text block: the page name, one line per group from
 * AreaUtility.GroupedEntitiesForWren, and a totals line. drawPage then scales the page's lines,
 * arcs and circles into the space left beneath. Template lengths are taken as inches and reported
 * in feet and square feet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;
using EvneVan.PrecisionLaserTemplator.Interface;
using EvneVan.PrecisionLaserTemplator.Utility;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace EvneVan.PrecisionLaserTemplator.Domain
{
    /// <summary>
    /// Writes a PDFFile as one PDF page per template page: the page name, the area and perimeter
    /// of each closed shape with the page totals, and the page's lines, arcs and circles scaled to
    /// fit below them.
    /// </summary>
    public class PdfAdapter : IEntityAdapter
    {
        /// <summary>
        /// In PDF points (1/72 inch), so 36 leaves half an inch on each side.
        /// </summary>
        private const float Margin = 36;
        /// <summary>
        /// The vertical step between text lines, in points, which leaves a little room above the
        /// 11-point font.
        /// </summary>
        private const float LineHeight = 14;
        private const double InchesPerFoot = 12;
        /// <summary>
        /// Area is divided by 144 and length by 12; e.g. 288 square inches reads 2.00 sq ft and 30
        /// inches reads 2.50 ft.
        /// </summary>
        private const double SquareInchesPerSquareFoot = 144;

        public bool Save(string fileName, object data)
        {
            PDFFile pdfFile = (PDFFile)data;
            TemplateData templateData = pdfFile.Template.TemplateData;
            Document document = new Document(PageSize.Letter);
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                PdfWriter writer = PdfWriter.GetInstance(document, stream);
                document.Open();
                // Helvetica is one of the standard PDF fonts, so it is used without embedding a
                // font file.
                BaseFont font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, false);
                foreach (Page page in templateData.Pages)
                {
                    document.NewPage();
                    PdfContentByte content = writer.DirectContent;
                    // Text runs downward from one margin below the top edge; after the loop y is
                    // the baseline of the last line.
                    float y = document.PageSize.Height - Margin;
                    List<string> lines = new List<string> { page.Name };
                    int shape = 1;
                    // Shapes are numbered from 1 in the order AreaUtility returns them; only
                    // Item2, the group's Polyline, supplies the area and perimeter.
                    foreach (Tuple<List<TemplateObject>, Polyline, int> group in pdfFile.AreaUtility.GroupedEntitiesForWren(page))
                        lines.Add(string.Format(CultureInfo.InvariantCulture, "Shape {0}: area {1:N2} sq ft, perimeter {2:N2} ft", shape++, group.Item2.Area / SquareInchesPerSquareFoot, group.Item2.Perimeter / InchesPerFoot));
                    // The totals come from AreaUtility for the whole page, not from summing the
                    // shape lines above.
                    lines.Add(string.Format(CultureInfo.InvariantCulture, "Total area {0:N2} sq ft, total perimeter {1:N2} ft", pdfFile.AreaUtility.GetArea(page) / SquareInchesPerSquareFoot, pdfFile.AreaUtility.GetPerimeter(page) / InchesPerFoot));

                    content.BeginText();
                    content.SetFontAndSize(font, 11);
                    foreach (string line in lines)
                    {
                        y -= LineHeight;
                        content.ShowTextAligned(Element.ALIGN_LEFT, line, Margin, y, 0);
                    }
                    content.EndText();

                    // The drawing box spans the margins sideways and runs from the bottom margin
                    // up to one line height below the last text line, so more text leaves less
                    // room for the drawing.
                    drawPage(content, templateData.DataObjects(page).ToList(), new Rectangle(Margin, Margin, document.PageSize.Width - Margin, y - LineHeight));
                }
                // Closing the document writes out the rest of the PDF before the using block
                // disposes the stream.
                document.Close();
            }
            return true;
        }

        /// <summary>
        /// Draws the objects scaled to fit the box, keeping their proportions; y points up in
        /// both the template and the PDF.
        /// </summary>
        private void drawPage(PdfContentByte content, List<TemplateObject> objects, Rectangle box)
        {
            // The extent is built from the AreaUtility.Outline points of every object that is not
            // a point; points set no bounds and are not drawn.
            List<TemplatePoint> extent = objects.Where(x => !(x is TemplatePoint)).SelectMany(AreaUtility.Outline).ToList();
            // With no objects, or only points, the page gets no drawing.
            if (extent.Count == 0)
                return;

            double minX = extent.Min(p => p.X);
            double minY = extent.Min(p => p.Y);
            // A floor of 0.001 keeps a flat extent, such as a single horizontal line, from giving
            // a zero divisor.
            double width = Math.Max(extent.Max(p => p.X) - minX, 0.001);
            double height = Math.Max(extent.Max(p => p.Y) - minY, 0.001);
            // The smaller ratio makes the drawing fit both ways with its proportions kept.
            // Example: a 100 × 50 extent in a 540 × 400 box gives min(5.4, 8) = 5.4.
            double scale = Math.Min(box.Width / width, box.Height / height);
            // Shifts by the extent's minimum, scales, then offsets to the box's lower-left corner,
            // so the extent's lower-left lands on it.
            Func<double, float> px = x => (float)(box.Left + (x - minX) * scale);
            Func<double, float> py = v => (float)(box.Bottom + (v - minY) * scale);

            foreach (TemplateObject obj in objects)
            {
                if (obj is TemplateLine line)
                {
                    content.MoveTo(px(line.Point1.X), py(line.Point1.Y));
                    content.LineTo(px(line.Point2.X), py(line.Point2.Y));
                }
                else if (obj is TemplateArc arc)
                {
                    float r = (float)(arc.Radius * scale);
                    // iTextSharp's Arc takes the circle's bounding square, a start angle and an
                    // extent in degrees; Sweep is passed as the extent.
                    content.Arc(px(arc.CenterX) - r, py(arc.CenterY) - r, px(arc.CenterX) + r, py(arc.CenterY) + r, (float)arc.StartAngle, (float)arc.Sweep);
                }
                else if (obj is TemplateCircle circle)
                {
                    content.Circle(px(circle.CenterX), py(circle.CenterY), (float)(circle.Radius * scale));
                }
                else
                {
                    // Anything else is skipped without a Stroke call.
                    continue;
                }
                // Each drawn shape is stroked as its own path.
                content.Stroke();
            }
        }

        public T Open<T>(string fileName) where T : new()
        {
            throw new NotImplementedException();
        }

        public MemoryStream SaveInprogres(object data)
        {
            throw new NotImplementedException();
        }

        public object OpenInprogress(MemoryStream inProgressData)
        {
            throw new NotImplementedException();
        }
    }
}
