/*
 * Converts an angle from degrees to radians.
 */
using System;

namespace EvneVan.PrecisionLaserTemplator.BLL.UserHttpServices
{
    /// <summary>
    /// Math helpers.
    /// </summary>
    public static class MM
    {
        public static double ToRadians(double degrees)
        {
            // Example: 90 gives 90 × π / 180 = π/2, about 1.5708.
            return degrees * Math.PI / 180;
        }
    }
}
