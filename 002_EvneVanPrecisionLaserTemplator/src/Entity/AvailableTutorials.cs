using System;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Stored as XML by TutorialAdapter; the program reads none of its contents, so it holds nothing.
    /// </summary>
    [Serializable]
    public class AvailableTutorials
    {
    }
}
