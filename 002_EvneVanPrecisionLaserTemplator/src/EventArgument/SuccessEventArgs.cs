/*
 * Result event data that reports failure by default, because the backing field starts false.
 */
using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class SuccessEventArgs : EventArgs
    {
        private bool _isSuccessfull = false;

        public SuccessEventArgs()
        {

        }

        public bool IsSuccessfull
        {
            get { return _isSuccessfull; }
            set { _isSuccessfull = value; }
        }
        /// <summary>
        /// Stays null unless the raiser assigns it.
        /// </summary>
        public string ErrorMessage
        {
            get;
            set;
        }
    }
}
