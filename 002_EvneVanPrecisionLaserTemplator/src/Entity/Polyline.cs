using System;
using System.Collections.Generic;
using EvneVan.PrecisionLaserTemplator.Utility;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// A closed outline traced from lines and arcs joined end to end; Points runs round the shape
    /// and ends where it started.
    /// </summary>
    [Serializable]
    public class Polyline
    {
        public Polyline(List<TemplatePoint> points, double perimeter)
        {
            Points = points;
            Perimeter = perimeter;
        }

        public List<TemplatePoint> Points { get; }

        public double Perimeter { get; }

        /// <summary>
        /// Shoelace area of the outline, whichever way round it was traced.
        /// </summary>
        public virtual double Area
        {
            get
            {
                double sum = 0;
                for (int i = 1; i < Points.Count; i++)
                    sum += Points[i - 1].X * Points[i].Y - Points[i].X * Points[i - 1].Y;
                return Math.Abs(sum) / 2;
            }
        }

        public bool Contains(double x, double y)
        {
            return AreaUtility.IsInside(new List<List<TemplatePoint>> { Points }, x, y);
        }
    }
}
