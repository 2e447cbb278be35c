/*
 * Brings an arc's span back under a full turn by taking 360 from its end angle, e.g. 10 to 400
 * becomes 10 to 40.
 */
using EvneVan.PrecisionLaserTemplator.Entity;
using System;

namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class ArcFixerUtility
    {
        public static void Fix(EvneVan.PrecisionLaserTemplator.Entity.TemplateArc arc)
        {
            if (Math.Abs(arc.EndAngle - arc.StartAngle) > 360)
            {
                arc.EndAngle -= 360;
            }
        }
    }
}
