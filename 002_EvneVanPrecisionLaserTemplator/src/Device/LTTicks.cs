namespace EvneVan.PrecisionLaserTemplator.Device
{
    /// <summary>
    /// The encoder's horizontal (X) and vertical (Y) tick counts.
    /// </summary>
    public class LTTicks
    {
        public LTTicks(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }
    }
}
