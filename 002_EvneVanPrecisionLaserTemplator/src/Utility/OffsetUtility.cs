/*
 * Builds a parallel copy of a drawing object at a given distance, using a picked point to choose
 * the side. Lines shift both endpoints perpendicular toward the point, while arcs and circles keep
 * their centre and change their radius. Points move along whichever axis differs most from the
 * picked point. A new object is returned and the input is left unchanged, and types with no branch
 * throw.
 */
using EvneVan.PrecisionLaserTemplator.Entity;
using System;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class OffsetUtility
    {
        public static TemplateObject Offset(TemplateObject objectToOffset, TemplatePoint offsetPoint, double distance)
        {
            if (objectToOffset is TemplateLine)
            {
                // offset a line

                TemplateLine line = (TemplateLine)objectToOffset;
                // Projects the vector from Point1 to the picked point onto the line's direction
                // and keeps the perpendicular remainder as the offset direction. Example: line
                // (0,0)-(10,0) and point (3,5) give p=30, projection (3,0) and remainder (0,5) of
                // length 5, so distance 2 yields (0,2)-(10,2). A picked point on the line makes
                // mag 0 and the coordinates NaN.
                double dx = line.Point2.X - line.Point1.X;
                double dy = line.Point2.Y - line.Point1.Y;
                double vx = offsetPoint.X - line.Point1.X;
                double vy = offsetPoint.Y - line.Point1.Y;

                double d = dx * dx + dy * dy;
                double p = dx * vx + dy * vy;
                double px = dx * p / d;
                double py = dy * p / d;

                double dvx = vx - px;
                double dvy = vy - py;
                double mag = Math.Sqrt(dvx * dvx + dvy * dvy);

                double p1x = line.Point1.X + distance * dvx / mag;
                double p1y = line.Point1.Y + distance * dvy / mag;

                double p2x = line.Point2.X + distance * dvx / mag;
                double p2y = line.Point2.Y + distance * dvy / mag;

                TemplateLine copy = new TemplateLine(new TemplatePoint(p1x, p1y), new TemplatePoint(p2x, p2y));
                return copy;
            }
            else if (objectToOffset is TemplateArc)
            {
                TemplateArc arc = (TemplateArc)objectToOffset;
                double radius;
                // The radius grows only when the point lies outside the circle and nearer the
                // arc's midpoint than its centre. Example: centre (0,0), radius 5, midpoint (0,5):
                // point (0,8) grows the arc. Point (0,-8) is also outside, but it is nearer the
                // centre than the midpoint, so it shrinks the arc.
                if (offsetPoint.DistanceFrom(arc.CenterPoint) > arc.Radius && arc.MidPoint.DistanceFrom(offsetPoint) < arc.CenterPoint.DistanceFrom(offsetPoint))
                {
                    radius = arc.Radius + distance;
                }
                else
                {
                    radius = arc.Radius - distance;
                }

                TemplateArc copy = new TemplateArc(arc.CenterPoint.X, arc.CenterPoint.Y, radius, arc.StartAngle, arc.EndAngle);
                return copy;
            }
            else if (objectToOffset is TemplateArc || objectToOffset is TemplatePoint)
            {
                double offsetX = distance;
                double offsetY = distance;
                TemplatePoint centerPoint = null;
                if (objectToOffset is TemplateCircle)
                {
                    TemplateCircle circle = (TemplateCircle)objectToOffset;
                    centerPoint = new TemplatePoint(circle.CenterX, circle.CenterY);
                }
                else if (objectToOffset is TemplatePoint)
                {
                    TemplatePoint point = (TemplatePoint)objectToOffset;
                    centerPoint = new TemplatePoint(point.X, point.Y, point.Type);
                }
                if (centerPoint == null)
                {
                    throw new Exception("Unkown object type");
                }

                // The point moves the full distance toward the picked point along the axis with
                // the larger difference, and a tie picks the Y axis. Example: point (0,0) with
                // picked point (5,2) moves to (distance, 0).
                if (Math.Abs(offsetPoint.X - centerPoint.X) > Math.Abs(offsetPoint.Y - centerPoint.Y))
                {
                    offsetY = 0.0;
                    if (offsetPoint.X < centerPoint.X)
                    {
                        offsetX *= -1.0;
                    }
                }
                else
                {
                    offsetX = 0.0;
                    if (offsetPoint.Y < centerPoint.Y)
                    {
                        offsetY *= -1.0;
                    }
                }

                centerPoint.X += offsetX;
                centerPoint.Y += offsetY;

                if (objectToOffset is TemplatePoint)
                {
                    TemplatePoint point = (TemplatePoint)objectToOffset;
                    TemplatePoint copy = new TemplatePoint(centerPoint.X, centerPoint.Y, point.Type);
                    return copy;
                }
            }
            else if (objectToOffset is TemplateCircle)
            {
                TemplateCircle circle = (TemplateCircle)objectToOffset;
                double offset = distance;
                // A picked point inside or on the circle shrinks the radius, and any other point
                // grows it.
                if (circle.CenterPoint.DistanceFrom(offsetPoint) <= circle.Radius)
                {
                    offset = offset * -1;
                }
                TemplateCircle copy = new TemplateCircle(circle.CenterPoint.X, circle.CenterPoint.Y, circle.Radius + offset);
                return copy;
            }

            throw new Exception(string.Format("Unable to perform offset of object of type {0}", objectToOffset.GetType().ToString()));
        }
    }
}
