using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    /// <summary>
    /// One reading of the measuring device. Unless Converted, XValue and YValue are the raw
    /// distance and angle that TemplatorMeasurement turns into X and Y.
    /// </summary>
    public class MeasurementReceivedArgs : EventArgs
    {
        public MeasurementReceivedArgs(double xValue, double yValue, double zValue, bool converted)
        {
            XValue = xValue;
            YValue = yValue;
            ZValue = zValue;
            Converted = converted;
        }

        public double XValue { get; private set; }

        public double YValue { get; private set; }

        public double ZValue { get; private set; }

        public bool Converted { get; private set; }
    }
}
