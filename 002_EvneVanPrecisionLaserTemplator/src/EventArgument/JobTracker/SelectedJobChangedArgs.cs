/*
 * Event data carrying the selected Job Tracker job, set through the constructor and open to
 * replacement afterwards.
 */
using Moraware.JobTrackerAPI4;
using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument.JobTracker
{
    public class SelectedJobChangedArgs : EventArgs
    {
        public SelectedJobChangedArgs(Job selectedJob)
        {
            SelectedJob = selectedJob;
        }

        public Job SelectedJob
        {
            get;
            set;
        }
    }
}
