using System;
using System.Collections.Generic;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    /// <summary>
    /// Finds the closed shapes of a page and measures them. Coordinates are in inches, so areas
    /// are in square inches and perimeters in inches.
    /// </summary>
    public class AreaUtility
    {
        // Ends closer than this (inches) count as joined.
        private const double Tolerance = 0.001;
        // Arcs and circles are followed in steps of at most this many degrees.
        private const double StepDegrees = 5;

        private readonly TemplateData _data;

        public AreaUtility(TemplateData data)
        {
            _data = data;
        }

        /// <summary>
        /// Joins the page's lines and arcs end to end into closed polylines and turns each circle
        /// into a CirclePolyline. Chains that do not close are left out, so their objects stay
        /// loose. The third item is -1: no group has been placed inside another yet.
        /// </summary>
        public List<Tuple<List<TemplateObject>, Polyline, int>> GroupedEntitiesForWren(Page page)
        {
            List<Tuple<List<TemplateObject>, Polyline, int>> result = new List<Tuple<List<TemplateObject>, Polyline, int>>();
            List<TemplateObject> objects = _data.DataObjects(page).ToList();
            List<TemplateObject> open = objects.Where(x => x is TemplateLine || x is TemplateArc).ToList();

            while (open.Count > 0)
            {
                List<TemplateObject> group = new List<TemplateObject> { open[0] };
                List<TemplatePoint> points = Outline(open[0]);
                double perimeter = Length(open[0]);
                open.RemoveAt(0);

                while (!Same(points[points.Count - 1], points[0]))
                {
                    TemplatePoint end = points[points.Count - 1];
                    TemplateObject next = open.FirstOrDefault(x => Same(Outline(x)[0], end) || Same(Outline(x).Last(), end));
                    if (next == null)
                        break;

                    open.Remove(next);
                    group.Add(next);
                    List<TemplatePoint> nextPoints = Outline(next);
                    if (!Same(nextPoints[0], end))
                        nextPoints.Reverse();
                    points.AddRange(nextPoints.Skip(1));
                    perimeter += Length(next);
                }

                if (Same(points[points.Count - 1], points[0]))
                    result.Add(Tuple.Create(group, new Polyline(points, perimeter), -1));
            }

            foreach (TemplateCircle circle in objects.OfType<TemplateCircle>().Where(x => !(x is TemplateArc)))
                result.Add(Tuple.Create(new List<TemplateObject> { circle }, (Polyline)new CirclePolyline(circle), -1));

            return result;
        }

        /// <summary>
        /// Area of the page's closed shapes; a shape lying inside an odd number of others is a
        /// cut-out and is taken away.
        /// </summary>
        public double GetArea(Page page)
        {
            List<Polyline> shapes = GroupedEntitiesForWren(page).Select(x => x.Item2).ToList();
            double area = 0;
            foreach (Polyline shape in shapes)
            {
                int depth = shapes.Count(x => x != shape && x.Area > shape.Area && x.Contains(shape.Points[0].X, shape.Points[0].Y));
                area += depth % 2 == 0 ? shape.Area : -shape.Area;
            }
            return area;
        }

        public double GetPerimeter(Page page)
        {
            return GroupedEntitiesForWren(page).Sum(x => x.Item2.Perimeter);
        }

        /// <summary>
        /// Points along a line, an arc (counter-clockwise from its start angle) or a whole circle,
        /// in drawing order; a point gives itself and other objects nothing.
        /// </summary>
        public static List<TemplatePoint> Outline(TemplateObject obj)
        {
            if (obj is TemplateLine line)
                return new List<TemplatePoint> { new TemplatePoint(line.Point1.X, line.Point1.Y), new TemplatePoint(line.Point2.X, line.Point2.Y) };
            if (obj is TemplatePoint point)
                return new List<TemplatePoint> { new TemplatePoint(point.X, point.Y) };
            if (!(obj is TemplateCircle circle))
                return new List<TemplatePoint>();

            double start = 0;
            double sweep = 360;
            if (obj is TemplateArc arc)
            {
                start = arc.StartAngle;
                sweep = arc.Sweep;
            }

            int steps = (int)Math.Max(2, Math.Ceiling(sweep / StepDegrees));
            List<TemplatePoint> points = new List<TemplatePoint>();
            for (int i = 0; i <= steps; i++)
            {
                double angle = (start + sweep * i / steps) * Math.PI / 180;
                points.Add(new TemplatePoint(circle.CenterX + circle.Radius * Math.Cos(angle), circle.CenterY + circle.Radius * Math.Sin(angle)));
            }
            return points;
        }

        /// <summary>
        /// Even-odd rule: a ray from (x, y) crossing the outlines an odd number of times starts
        /// inside. The outlines need not be in any order.
        /// </summary>
        public static bool IsInside(IEnumerable<List<TemplatePoint>> outlines, double x, double y)
        {
            bool inside = false;
            foreach (List<TemplatePoint> outline in outlines)
            {
                for (int i = 1; i < outline.Count; i++)
                {
                    TemplatePoint a = outline[i - 1];
                    TemplatePoint b = outline[i];
                    if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
                        inside = !inside;
                }
            }
            return inside;
        }

        private static double Length(TemplateObject obj)
        {
            if (obj is TemplateArc arc)
                return arc.Radius * arc.Sweep * Math.PI / 180;
            TemplateLine line = (TemplateLine)obj;
            return Math.Sqrt(Math.Pow(line.Point2.X - line.Point1.X, 2) + Math.Pow(line.Point2.Y - line.Point1.Y, 2));
        }

        private static bool Same(TemplatePoint a, TemplatePoint b)
        {
            return Math.Abs(a.X - b.X) < Tolerance && Math.Abs(a.Y - b.Y) < Tolerance;
        }
    }
}
