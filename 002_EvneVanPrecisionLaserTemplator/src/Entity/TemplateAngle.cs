/*
 * An annotation that measures the angle at a vertex between two rays and caches it in Angle when
 * built or reset. Hit testing and drawing go through temporary TemplateLine objects built from the
 * three shared points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Shows the angle at Vertex between the rays to Point1 and Point2, in degrees.
    /// </summary>
    [Serializable]
    public class TemplateAngle : TemplateObject
    {
        public TemplateAngle(TemplatePoint vertex, TemplatePoint point1, TemplatePoint point2)
        {
            Vertex = vertex;
            Point1 = point1;
            Point2 = point2;
            // Angle is cached, so code that moves any of the three points must call ResetAngle
            // again.
            ResetAngle();
        }

        public TemplatePoint Vertex { get; private set; }

        public TemplatePoint Point1 { get; private set; }

        public TemplatePoint Point2 { get; private set; }

        public double Angle { get; private set; }

        /// <summary>
        /// Yields the points themselves, so a caller that moves them changes this angle's legs in
        /// place.
        /// </summary>
        public IEnumerable<TemplateObject> MoveObjects()
        {
            yield return Vertex;
            yield return Point1;
            yield return Point2;
        }

        public void ResetAngle()
        {
            Angle = TemplateLine.AngleBetween(new TemplateLine(Vertex, Point1), new TemplateLine(Vertex, Point2));
        }

        public override double DistanceTo(double x, double y)
        {
            // Distance to the nearer of the two legs.
            return Math.Min(new TemplateLine(Vertex, Point1).DistanceTo(x, y), new TemplateLine(Vertex, Point2).DistanceTo(x, y));
        }

        public override void Scale(double factor)
        {
            Vertex.Scale(factor);
            Point1.Scale(factor);
            Point2.Scale(factor);
        }

        public override void Draw(Graphics graphics, double scale, float panX, float panY, bool dashed)
        {
            // The legs are always drawn dashed. The dashed flag reaches only the label, which sits
            // at the vertex with at most one decimal, so 90 shows as 90° and 45.26 as 45.3°.
            new TemplateLine(Vertex, Point1) { Color = Color }.Draw(graphics, scale, panX, panY, true);
            new TemplateLine(Vertex, Point2) { Color = Color }.Draw(graphics, scale, panX, panY, true);
            new TemplateText(string.Format("{0:0.#}°", Angle), Vertex) { Color = Color }.Draw(graphics, scale, panX, panY, dashed);
        }
    }
}
