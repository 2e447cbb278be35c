using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    [Serializable]
    public class TemplateLine : TemplateObject
    {
        public TemplateLine(TemplatePoint point1, TemplatePoint point2)
        {
            Point1 = point1;
            Point2 = point2;
        }

        public TemplatePoint Point1 { get; set; }

        public TemplatePoint Point2 { get; set; }

        public double Length
        {
            get { return Point1.DistanceFrom(Point2); }
        }

        public TemplatePoint MidPoint()
        {
            return new TemplatePoint((Point1.X + Point2.X) / 2, (Point1.Y + Point2.Y) / 2);
        }

        /// <summary>
        /// True when p lies on the segment, ends included.
        /// </summary>
        public bool ContainsPoint(TemplatePoint p)
        {
            return DistanceTo(p.X, p.Y) < Tolerance;
        }

        /// <summary>
        /// The point distance away from 'from', in the direction from the end nearer 'from'
        /// toward the other end; a negative distance goes the other way.
        /// </summary>
        public TemplatePoint DistanceFromPoint(TemplatePoint from, double distance)
        {
            TemplatePoint near = from.DistanceFrom(Point1) <= from.DistanceFrom(Point2) ? Point1 : Point2;
            TemplatePoint far = near == Point1 ? Point2 : Point1;
            double length = near.DistanceFrom(far);
            return new TemplatePoint(from.X + (far.X - near.X) / length * distance, from.Y + (far.Y - near.Y) / length * distance);
        }

        /// <summary>
        /// Crossing of the two lines taken as endless; false (and null) when they are parallel.
        /// </summary>
        public static bool Intersect(TemplateLine l1, TemplateLine l2, out TemplatePoint intersection)
        {
            double dx1 = l1.Point2.X - l1.Point1.X, dy1 = l1.Point2.Y - l1.Point1.Y;
            double dx2 = l2.Point2.X - l2.Point1.X, dy2 = l2.Point2.Y - l2.Point1.Y;
            double det = dx1 * dy2 - dy1 * dx2;
            if (Math.Abs(det) < 1e-12 * (1 + l1.Length * l2.Length))
            {
                intersection = null;
                return false;
            }
            double t = ((l2.Point1.X - l1.Point1.X) * dy2 - (l2.Point1.Y - l1.Point1.Y) * dx2) / det;
            intersection = new TemplatePoint(l1.Point1.X + t * dx1, l1.Point1.Y + t * dy1);
            return true;
        }

        /// <summary>
        /// Foot of the perpendicular from p onto the segment; null when it falls outside it.
        /// </summary>
        public static TemplatePoint IntersectionBetweenPointAndLine(TemplatePoint p, TemplatePoint lineP1, TemplatePoint lineP2)
        {
            double t = Projection(p, lineP1, lineP2);
            if (double.IsNaN(t) || t < -Tolerance || t > 1 + Tolerance) return null;
            return new TemplatePoint(lineP1.X + t * (lineP2.X - lineP1.X), lineP1.Y + t * (lineP2.Y - lineP1.Y));
        }

        /// <summary>
        /// Foot of the perpendicular from p onto the endless line.
        /// </summary>
        public static TemplatePoint IntersectionBetweenPointAndLineNoNull(TemplatePoint p, TemplatePoint lineP1, TemplatePoint lineP2)
        {
            double t = Projection(p, lineP1, lineP2);
            if (double.IsNaN(t)) t = 0;
            return new TemplatePoint(lineP1.X + t * (lineP2.X - lineP1.X), lineP1.Y + t * (lineP2.Y - lineP1.Y));
        }

        private static double Projection(TemplatePoint p, TemplatePoint lineP1, TemplatePoint lineP2)
        {
            double dx = lineP2.X - lineP1.X, dy = lineP2.Y - lineP1.Y;
            return ((p.X - lineP1.X) * dx + (p.Y - lineP1.Y) * dy) / (dx * dx + dy * dy);
        }

        /// <summary>
        /// Angle in degrees (0..180) between the directions Point1 to Point2 of both lines.
        /// </summary>
        public static double AngleBetween(TemplateLine l1, TemplateLine l2)
        {
            double dx1 = l1.Point2.X - l1.Point1.X, dy1 = l1.Point2.Y - l1.Point1.Y;
            double dx2 = l2.Point2.X - l2.Point1.X, dy2 = l2.Point2.Y - l2.Point1.Y;
            return Math.Abs(Math.Atan2(dx1 * dy2 - dy1 * dx2, dx1 * dx2 + dy1 * dy2)) * 180 / Math.PI;
        }

        /// <summary>
        /// Perpendicular distance from p to the endless line.
        /// </summary>
        public static double DistanceFromLine(TemplatePoint p, TemplatePoint lineP1, TemplatePoint lineP2)
        {
            return p.DistanceFrom(IntersectionBetweenPointAndLineNoNull(p, lineP1, lineP2));
        }

        /// <summary>
        /// Direction of Point1 to Point2 in degrees, 0..360.
        /// </summary>
        public static double LineAngle(TemplateLine line)
        {
            double angle = Math.Atan2(line.Point2.Y - line.Point1.Y, line.Point2.X - line.Point1.X) * 180 / Math.PI;
            return angle < 0 ? angle + 360 : angle;
        }

        public override double DistanceTo(double x, double y)
        {
            TemplatePoint p = new TemplatePoint(x, y);
            double t = Math.Max(0, Math.Min(1, Projection(p, Point1, Point2)));
            if (double.IsNaN(t)) t = 0;
            return p.DistanceTo(Point1.X + t * (Point2.X - Point1.X), Point1.Y + t * (Point2.Y - Point1.Y));
        }

        public override IEnumerable<TemplatePoint> SnapPoints()
        {
            yield return Point1;
            yield return Point2;
        }

        public override void Scale(double factor)
        {
            Point1.Scale(factor);
            Point2.Scale(factor);
        }

        public override void Draw(Graphics graphics, double scale, float panX, float panY, bool dashed)
        {
            using (Pen pen = CreatePen(dashed))
            {
                graphics.DrawLine(pen, ToScreen(Point1.X, Point1.Y, scale, panX, panY), ToScreen(Point2.X, Point2.Y, scale, panX, panY));
            }
        }

        public override string ToString()
        {
            return string.Format("Line {0} - {1}", Point1, Point2);
        }
    }
}
