namespace EvneVan.PrecisionLaserTemplator.Presenter
{
    /// <summary>
    /// The view's rotation, in degrees counter-clockwise.
    /// </summary>
    public static class ZoomSettings
    {
        public static double DegreeRotation { get; set; }

        public static void RemoveRotation()
        {
            DegreeRotation = 0;
        }
    }
}
