using System;
using System.Linq;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// Joins two crossing arcs with a fillet arc of the given radius, tangent to both; a radius
    /// of 0 trims both arcs to their crossing.
    /// </summary>
    public class TwoArcFillet
    {
        private readonly TemplateArc _arc1;
        private readonly TemplateArc _arc2;
        private readonly double _radius;

        public TwoArcFillet(TemplateArc arc1, TemplateArc arc2, double radius)
        {
            _arc1 = arc1;
            _arc2 = arc2;
            _radius = radius;
        }

        /// <summary>
        /// point1 and point2 are the clicks on arc1 and arc2. The corner is the crossing nearest
        /// both clicks; each arc keeps its side of the corner that holds its click and ends at the
        /// fillet's tangent point. The originals are not changed.
        /// </summary>
        public FilletArcsResult FilletArcs(TemplatePoint point1, TemplatePoint point2)
        {
            TemplatePoint corner = _arc1.CircleIntersections(_arc2).OrderBy(p => p.DistanceFrom(point1) + p.DistanceFrom(point2)).FirstOrDefault();
            if (corner == null) throw new Exception("Selected arcs do not intersect, so can't be filleted.");
            bool keep1 = KeepsCounterClockwise(_arc1, corner, point1);
            bool keep2 = KeepsCounterClockwise(_arc2, corner, point2);

            TemplatePoint tangent1 = corner, tangent2 = corner, center = null;
            double best = double.MaxValue;
            // The fillet center is R1 +/- r from the first center and R2 +/- r from the second;
            // of the candidates whose tangent points lie on the kept sides, the nearest wins.
            foreach (double r1 in new[] { _arc1.Radius + _radius, _arc1.Radius - _radius }.Where(r => _radius > 0 && r > 0))
            {
                foreach (double r2 in new[] { _arc2.Radius + _radius, _arc2.Radius - _radius }.Where(r => r > 0))
                {
                    TemplateCircle around1 = new TemplateCircle(_arc1.CenterX, _arc1.CenterY, r1);
                    foreach (TemplatePoint c in around1.CircleIntersections(new TemplateCircle(_arc2.CenterX, _arc2.CenterY, r2)))
                    {
                        TemplatePoint t1 = _arc1.CreatePoint(_arc1.FindAngle(c));
                        TemplatePoint t2 = _arc2.CreatePoint(_arc2.FindAngle(c));
                        double distance = t1.DistanceFrom(corner) + t2.DistanceFrom(corner);
                        if (OnSide(_arc1, corner, t1, keep1) && OnSide(_arc2, corner, t2, keep2) && distance < best)
                        {
                            best = distance;
                            center = c;
                            tangent1 = t1;
                            tangent2 = t2;
                        }
                    }
                }
            }
            if (_radius > 0 && center == null) throw new Exception("No fillet of this radius fits the selected arcs.");

            TemplateArc filletArc = null;
            if (center != null)
            {
                filletArc = new TemplateArc(center.X, center.Y, _radius, tangent1, tangent2);
                TemplateArc other = new TemplateArc(center.X, center.Y, _radius, tangent2, tangent1);
                // The fillet is the part of its circle that faces the corner.
                if (other.MidPoint.DistanceFrom(corner) < filletArc.MidPoint.DistanceFrom(corner)) filletArc = other;
            }
            return new FilletArcsResult(Trim(_arc1, tangent1, keep1), Trim(_arc2, tangent2, keep2), filletArc);
        }

        /// <summary>
        /// Whether the arc keeps the part that runs counter-clockwise from the corner: the part
        /// holding the click when the corner is on the arc, else the end nearer the corner moves.
        /// </summary>
        private static bool KeepsCounterClockwise(TemplateArc arc, TemplatePoint corner, TemplatePoint click)
        {
            double cornerAngle = arc.FindAngle(corner);
            if (arc.ContainsPoint(corner))
                return TemplateArc.Normalize(arc.FindAngle(click) - cornerAngle) <= TemplateArc.Normalize(arc.EndAngle - cornerAngle);
            return TemplateArc.Normalize(arc.StartAngle - cornerAngle) < TemplateArc.Normalize(cornerAngle - arc.EndAngle);
        }

        private static bool OnSide(TemplateArc arc, TemplatePoint corner, TemplatePoint tangent, bool counterClockwise)
        {
            double angle = TemplateArc.Normalize(arc.FindAngle(tangent) - arc.FindAngle(corner));
            return counterClockwise ? angle < 180 : angle > 180;
        }

        private static TemplateArc Trim(TemplateArc arc, TemplatePoint end, bool counterClockwise)
        {
            double start = counterClockwise ? arc.FindAngle(end) : arc.StartAngle;
            double stop = counterClockwise ? arc.EndAngle : arc.FindAngle(end);
            return new TemplateArc(arc.CenterX, arc.CenterY, arc.Radius, start, start + TemplateArc.Normalize(stop - start));
        }
    }
}
