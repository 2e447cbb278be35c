/*
 * Measures the distance between two points by wrapping them in a TemplateLine, then drawing that
 * line with its length written at the midpoint. The line keeps the very point objects passed in,
 * so moving or scaling those points changes the dimension and its label too.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Shows the distance between two points with a line and its length.
    /// </summary>
    [Serializable]
    public class TemplateDimension : TemplateObject
    {
        public TemplateDimension(TemplatePoint point1, TemplatePoint point2)
        {
            Line = new TemplateLine(point1, point2);
        }

        public TemplateLine Line { get; private set; }

        /// <summary>
        /// Yields the two endpoint objects themselves rather than copies, so whatever a caller does
        /// to them changes Line and its Length.
        /// </summary>
        public IEnumerable<TemplateObject> ContainedObjects()
        {
            yield return Line.Point1;
            yield return Line.Point2;
        }

        public override double DistanceTo(double x, double y)
        {
            return Line.DistanceTo(x, y);
        }

        public override void Scale(double factor)
        {
            Line.Scale(factor);
        }

        public override void Draw(Graphics graphics, double scale, float panX, float panY, bool dashed)
        {
            // Line carries its own Color, black by default, so it is copied from the dimension
            // before each draw.
            Line.Color = Color;
            // The line is always drawn dashed; only the length label follows the caller's dashed
            // flag.
            Line.Draw(graphics, scale, panX, panY, true);
            new TemplateText(ConversionUtility.GetDistanceString(Line.Length, true, false), Line.MidPoint()) { Color = Color }
                .Draw(graphics, scale, panX, panY, dashed);
        }
    }
}
