/*
 * Event data for a newly selected Job Tracker account; the constructor sets the account.
 */
using Moraware.JobTrackerAPI4;
using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument.JobTracker
{
    public class SelectedAccountChangedArgs : EventArgs
    {
        public SelectedAccountChangedArgs(Account selectedAccount)
        {
            SelectedAccount = selectedAccount;
        }

        public Account SelectedAccount
        {
            get;
            set;
        }

        /// <summary>
        /// Not set by the constructor, so it stays null unless the raiser fills it in after
        /// creating the object.
        /// </summary>
        public string SearchedJobId
        {
            get; set;
        }
    }
}
