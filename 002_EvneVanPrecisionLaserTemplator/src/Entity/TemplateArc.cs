using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Runs counter-clockwise from StartAngle to EndAngle (degrees). The angles may leave 0..360,
    /// and an arc may cross 0/360 (for example 350 to 10, or 350 to 370). Setting an angle moves
    /// the matching end point onto it; ResetPoints rebuilds both ends from the angles.
    /// </summary>
    [Serializable]
    public class TemplateArc : TemplateCircle
    {
        private double _startAngle;
        private double _endAngle;

        public TemplateArc(double centerX, double centerY, double radius, double startAngle, double endAngle)
            : base(centerX, centerY, radius)
        {
            StartPoint = new TemplatePoint(0, 0);
            EndPoint = new TemplatePoint(0, 0);
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public TemplateArc(double centerX, double centerY, double radius, TemplatePoint startPoint, TemplatePoint endPoint)
            : this(centerX, centerY, radius, 0, 0)
        {
            StartAngle = FindAngle(startPoint);
            EndAngle = FindAngle(endPoint);
        }

        public double StartAngle
        {
            get { return _startAngle; }
            set
            {
                _startAngle = value;
                MovePoint(StartPoint, value);
            }
        }

        public double EndAngle
        {
            get { return _endAngle; }
            set
            {
                _endAngle = value;
                MovePoint(EndPoint, value);
            }
        }

        public TemplatePoint StartPoint { get; set; }

        public TemplatePoint EndPoint { get; set; }

        /// <summary>
        /// Counter-clockwise span from StartAngle to EndAngle, 0..360.
        /// </summary>
        public double Sweep
        {
            get
            {
                double sweep = Normalize(EndAngle - StartAngle);
                return sweep == 0 && EndAngle != StartAngle ? 360 : sweep;
            }
        }

        public TemplatePoint MidPoint
        {
            get { return CreatePoint(StartAngle + Sweep / 2); }
        }

        public void ResetPoints()
        {
            StartPoint = CreatePoint(StartAngle);
            EndPoint = CreatePoint(EndAngle);
        }

        /// <summary>
        /// True when the direction of p from the center lies within the arc's span.
        /// </summary>
        public bool ContainsPoint(TemplatePoint p)
        {
            double angle = Normalize(FindAngle(p) - StartAngle);
            return angle <= Sweep + 1e-6 || angle >= 360 - 1e-6;
        }

        /// <summary>
        /// True when p lies on the drawn arc: on the circle and within the span.
        /// </summary>
        public bool ContainsRealPoint(TemplatePoint p)
        {
            return Math.Abs(CenterPoint.DistanceFrom(p) - Radius) < Tolerance && ContainsPoint(p);
        }

        public static double Normalize(double angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }

        private void MovePoint(TemplatePoint point, double angle)
        {
            TemplatePoint p = CreatePoint(angle);
            point.X = p.X;
            point.Y = p.Y;
        }

        public override double DistanceTo(double x, double y)
        {
            TemplatePoint p = new TemplatePoint(x, y);
            if (ContainsPoint(p)) return base.DistanceTo(x, y);
            return Math.Min(StartPoint.DistanceFrom(p), EndPoint.DistanceFrom(p));
        }

        public override IEnumerable<TemplatePoint> SnapPoints()
        {
            yield return StartPoint;
            yield return EndPoint;
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
            ResetPoints();
        }

        protected override void DrawShape(Graphics graphics, Pen pen, RectangleF bounds)
        {
            graphics.DrawArc(pen, bounds, (float)-StartAngle, (float)-Sweep);
        }

        public override string ToString()
        {
            return string.Format("Arc ({0}, {1}) r {2} from {3} to {4}", CenterX, CenterY, Radius, StartAngle, EndAngle);
        }
    }
}
