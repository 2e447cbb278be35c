using System;

namespace EvneVan.PrecisionLaserTemplator.Entity
{
    /// <summary>
    /// Job details kept with a template; SavePath is the job folder where its photos are stored.
    /// </summary>
    [Serializable]
    public class JobInfo
    {
        public string SavePath { get; set; }
    }
}
