/*
 * Geometry of a full circle: intersections with lines and other circles, conversion between angles
 * and points on the rim, hit distance, scaling and drawing. TemplateArc reuses these helpers and
 * overrides DrawShape, so Draw converts the centre and radius to screen space once and the
 * subclass picks the shape. Intersection tests use the base class's Tolerance, so near-tangent
 * cases yield one point instead of two.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// CenterPoint and CenterX/CenterY are separate values; code that moves a circle moves both.
    /// </summary>
    [Serializable]
    public class TemplateCircle : TemplateObject
    {
        public TemplateCircle(double centerX, double centerY, double radius)
        {
            CenterX = centerX;
            CenterY = centerY;
            CenterPoint = new TemplatePoint(centerX, centerY);
            Radius = radius;
        }

        public TemplatePoint CenterPoint { get; set; }

        public double CenterX { get; set; }

        public double CenterY { get; set; }

        public double Radius { get; set; }

        /// <summary>
        /// Crossings of the endless line with the full circle: none, one (tangent) or two.
        /// </summary>
        public List<TemplatePoint> LineIntersections(TemplateLine line)
        {
            List<TemplatePoint> result = new List<TemplatePoint>();
            // Foot of the perpendicular from the centre onto the line through Point1 and Point2;
            // its distance d to the centre decides the case.
            TemplatePoint foot = TemplateLine.IntersectionBetweenPointAndLineNoNull(new TemplatePoint(CenterX, CenterY), line.Point1, line.Point2);
            double d = foot.DistanceTo(CenterX, CenterY);
            // When the foot is farther than the radius plus tolerance, the line misses the circle.
            if (d > Radius + Tolerance) return result;
            // Half the chord length by Pythagoras: with radius 5 and d = 3 it is 4, so the
            // crossings lie 4 either side of the foot. When d is just outside the radius but
            // within tolerance, half is 0 and the line counts as tangent.
            double half = d >= Radius ? 0 : Math.Sqrt(Radius * Radius - d * d);
            if (half < Tolerance)
            {
                result.Add(foot);
                return result;
            }
            // Unit vector from Point1 towards Point2, so the first crossing added is the one on
            // Point1's side of the foot.
            double ux = (line.Point2.X - line.Point1.X) / line.Length, uy = (line.Point2.Y - line.Point1.Y) / line.Length;
            result.Add(new TemplatePoint(foot.X - ux * half, foot.Y - uy * half));
            result.Add(new TemplatePoint(foot.X + ux * half, foot.Y + uy * half));
            return result;
        }

        /// <summary>
        /// Crossings of the two full circles: none, one (touching) or two.
        /// </summary>
        public List<TemplatePoint> CircleIntersections(TemplateCircle other)
        {
            List<TemplatePoint> result = new List<TemplatePoint>();
            double dx = other.CenterX - CenterX, dy = other.CenterY - CenterY;
            double d = Math.Sqrt(dx * dx + dy * dy);
            // Gives no result for concentric circles (where the formula below would divide by d
            // near 0), for circles too far apart, and for one circle lying inside the other.
            if (d < Tolerance || d > Radius + other.Radius + Tolerance || d < Math.Abs(Radius - other.Radius) - Tolerance) return result;
            // a is the distance from this centre, along the line of centres, to the chord through
            // the crossings. Radii of 5 and 5 with centres 8 apart give a = 4 and h = 3.
            double a = (Radius * Radius - other.Radius * other.Radius + d * d) / (2 * d);
            // Max with 0 absorbs slightly negative values let through by the tolerance checks, so
            // touching circles get h = 0.
            double h = Math.Sqrt(Math.Max(0, Radius * Radius - a * a));
            double x = CenterX + a * dx / d, y = CenterY + a * dy / d;
            result.Add(new TemplatePoint(x - h * dy / d, y + h * dx / d));
            // The second point is added only when the circles truly cross; touching circles give
            // the single point on the line of centres.
            if (h >= Tolerance) result.Add(new TemplatePoint(x + h * dy / d, y - h * dx / d));
            return result;
        }

        /// <summary>
        /// Angle of p seen from the center, in degrees (-180..180).
        /// </summary>
        public double FindAngle(TemplatePoint p)
        {
            // Atan2 gives -180..180, so a point straight below the centre gives -90 rather than
            // 270; TemplateArc normalises angles where it compares them.
            return Math.Atan2(p.Y - CenterY, p.X - CenterX) * 180 / Math.PI;
        }

        /// <summary>
        /// The point of the circle at angle degrees.
        /// </summary>
        public TemplatePoint CreatePoint(double angle)
        {
            // For example, angle 90 on a circle centred at (1, 2) with radius 3 gives (1, 5).
            double radians = angle * Math.PI / 180;
            return new TemplatePoint(CenterX + Radius * Math.Cos(radians), CenterY + Radius * Math.Sin(radians));
        }

        public override double DistanceTo(double x, double y)
        {
            // Distance from the rim: zero on the circle and equal to the radius at the centre.
            return Math.Abs(CenterPoint.DistanceTo(x, y) - Radius);
        }

        public override IEnumerable<TemplatePoint> SnapPoints()
        {
            yield return CenterPoint;
        }

        public override void Scale(double factor)
        {
            // Scaling is about the origin, not the centre, so the circle moves as well as
            // resizing; all three centre values are scaled so they stay in step.
            CenterPoint.Scale(factor);
            CenterX *= factor;
            CenterY *= factor;
            Radius *= factor;
        }

        public override void Draw(Graphics graphics, double scale, float panX, float panY, bool dashed)
        {
            PointF c = ToScreen(CenterX, CenterY, scale, panX, panY);
            float r = (float)(Radius * scale);
            // A zero or negative screen radius draws nothing, which also keeps an empty bounding
            // square away from the drawing call.
            if (r <= 0) return;
            using (Pen pen = CreatePen(dashed))
            {
                DrawShape(graphics, pen, new RectangleF(c.X - r, c.Y - r, 2 * r, 2 * r));
            }
        }

        /// <summary>
        /// Subclass hook: TemplateArc draws only its span inside the same bounding square.
        /// </summary>
        protected virtual void DrawShape(Graphics graphics, Pen pen, RectangleF bounds)
        {
            graphics.DrawEllipse(pen, bounds);
        }

        public override string ToString()
        {
            return string.Format("Circle ({0}, {1}) r {2}", CenterX, CenterY, Radius);
        }
    }
}
