using System;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// A device reading on the template plane: the horizontal distance and the horizontal angle in
    /// degrees (counter-clockwise from the X axis) become X and Y.
    /// </summary>
    public class TemplatorMeasurement
    {
        public TemplatorMeasurement(double distance, double angle)
        {
            X = distance * Math.Cos(angle * Math.PI / 180);
            Y = distance * Math.Sin(angle * Math.PI / 180);
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
