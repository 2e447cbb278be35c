/*
 * Holds one plane position, with an optional height Z and a PointType, and serves as the endpoint
 * type that lines, dimensions and texts hold by reference. Distance, picking and drawing use X and
 * Y only; Z is carried along and scaled with them but never read here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvneVan.PrecisionLaserTemplator.Enumerations;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    [Serializable]
    public class TemplatePoint : TemplateObject
    {
        public TemplatePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public TemplatePoint(double x, double y, double z)
            : this(x, y)
        {
            Z = z;
        }

        public TemplatePoint(double x, double y, PointType type)
            : this(x, y)
        {
            Type = type;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// Left unset by the other constructors, so it stays at Drawn, the enum's first member.
        /// </summary>
        public PointType Type { get; set; }

        public static double DistanceBetween(TemplatePoint p1, TemplatePoint p2)
        {
            return p1.DistanceFrom(p2);
        }

        public double DistanceFrom(TemplatePoint other)
        {
            return DistanceTo(other.X, other.Y);
        }

        /// <summary>
        /// Plain 2D Euclidean distance; from (0, 0) to (3, 4) it gives sqrt(9 + 16) = 5.
        /// </summary>
        public override double DistanceTo(double x, double y)
        {
            return Math.Sqrt((X - x) * (X - x) + (Y - y) * (Y - y));
        }

        public override IEnumerable<TemplatePoint> SnapPoints()
        {
            yield return this;
        }

        /// <summary>
        /// Scales in place, so every line or text holding this object sees the new position.
        /// </summary>
        public override void Scale(double factor)
        {
            X *= factor;
            Y *= factor;
            Z *= factor;
        }

        public override void Draw(Graphics graphics, double scale, float panX, float panY, bool dashed)
        {
            PointF p = ToScreen(X, Y, scale, panX, panY);
            using (Pen pen = CreatePen(dashed))
            {
                // Two diagonals 8 pixels across form a cross at the screen position; their size is
                // fixed in pixels, so it stays the same at any zoom.
                graphics.DrawLine(pen, p.X - 4, p.Y - 4, p.X + 4, p.Y + 4);
                graphics.DrawLine(pen, p.X - 4, p.Y + 4, p.X + 4, p.Y - 4);
            }
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", X, Y);
        }
    }
}
