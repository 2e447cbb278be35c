using System;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.Presenter.TemplateUserActions
{
    public static class RotateUserAction
    {
        /// <summary>
        /// Takes the view's rotation off the line: both points turn about the origin by
        /// -ZoomSettings.DegreeRotation.
        /// </summary>
        public static void RotateLine(TemplateLine line)
        {
            double radians = -ZoomSettings.DegreeRotation * Math.PI / 180;
            foreach (TemplatePoint p in new[] { line.Point1, line.Point2 })
            {
                double x = p.X;
                p.X = x * Math.Cos(radians) - p.Y * Math.Sin(radians);
                p.Y = x * Math.Sin(radians) + p.Y * Math.Cos(radians);
            }
        }
    }
}
