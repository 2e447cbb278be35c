/*
 * Event data carrying one address string, which stays null until assigned.
 */
using System;

namespace EvneVan.PrecisionLaserTemplator.EventArgument
{
    public class AddAddressArgs : EventArgs
    {
        public AddAddressArgs()
        {
        }

        public string Address
        {
            get;
            set;
        }
    }
}
