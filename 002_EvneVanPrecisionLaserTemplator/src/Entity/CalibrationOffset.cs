using System;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Maps a laser reading onto the template: rotated by Rotation degrees about the origin, then
    /// moved by TranslationX/TranslationY.
    /// </summary>
    [Serializable]
    public class CalibrationOffset
    {
        public CalibrationOffset(double rotation, double translationX, double translationY)
        {
            Rotation = rotation;
            TranslationX = translationX;
            TranslationY = translationY;
        }

        public double Rotation { get; private set; }

        public double TranslationX { get; private set; }

        public double TranslationY { get; private set; }

        public TemplatePoint Apply(double x, double y)
        {
            double radians = Rotation * Math.PI / 180;
            return new TemplatePoint(x * Math.Cos(radians) - y * Math.Sin(radians) + TranslationX,
                x * Math.Sin(radians) + y * Math.Cos(radians) + TranslationY);
        }
    }
}
