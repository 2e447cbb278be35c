/*
 * Wraps a circle as a polyline. The outline points come from AreaUtility, while the perimeter and
 * area use the exact circle formulas.
 */
using System;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    [Serializable]
    public class CirclePolyline : Polyline
    {
        public CirclePolyline(TemplateCircle circle) : base(AreaUtility.Outline(circle), 2 * Math.PI * circle.Radius)
        {
            Circle = circle;
        }

        public TemplateCircle Circle { get; }

        /// <summary>
        /// Exact πr² instead of the shoelace sum over the approximate outline points.
        /// </summary>
        public override double Area
        {
            get { return Math.PI * Circle.Radius * Circle.Radius; }
        }
    }
}
