/*
 * Shows a circle's radius as a line from the centre to the point the circle's CreatePoint(45)
 * gives, labelled "R" and the length at the outer end. The start is a new point built from the
 * centre's coordinates, so it is not tied to the circle object afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Shows a circle's radius with a line from its center to its edge.
    /// </summary>
    [Serializable]
    public class TemplateRadius : TemplateObject
    {
        public TemplateRadius(TemplateCircle circle)
        {
            Line = new TemplateLine(new TemplatePoint(circle.CenterX, circle.CenterY), circle.CreatePoint(45));
        }

        public TemplateLine Line { get; private set; }

        /// <summary>
        /// Yields both endpoints so callers can move the radius line by its ends.
        /// </summary>
        public IEnumerable<TemplateObject> MoveObjects()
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
            Line.Color = Color;
            // Unlike a dimension, the line follows the caller's dashed flag.
            Line.Draw(graphics, scale, panX, panY, dashed);
            // The label is anchored at Point2, the end on the circle's edge.
            new TemplateText("R " + ConversionUtility.GetDistanceString(Line.Length, true, false), Line.Point2) { Color = Color }
                .Draw(graphics, scale, panX, panY, dashed);
        }
    }
}
