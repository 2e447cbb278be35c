using EvneVan.PrecisionLaserTemplator.Entity;
using System.Collections.Generic;

namespace EvneVan.PrecisionLaserTemplator.Presenter.JobTracker
{
    /// <summary>
    /// this class represents the relevant data from a plt file 
    /// it can be complete or just a list of pages.
    /// </summary>
    public class ImportJobData : JobData
    {
        /// <summary>
        /// Starts as a page built from an empty name, so PageData is never null on a new instance.
        /// </summary>
        public Page PageData = new Page("");
        /// <summary>
        /// Not initialized here; null until set.
        /// </summary>
        public List<string> PageNames { get; set; }
        public ImportJobData()
        {
        }
    }
}
