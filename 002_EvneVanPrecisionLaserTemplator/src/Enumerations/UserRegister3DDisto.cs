/*
 * Event data reporting whether a registration succeeded, with an error message that stays null
 * unless set.
 */
using System;

namespace EvneVan.PrecisionLaserTemplator.Enumerations
{
    public class UserRegister3DDisto : EventArgs
    {
        public UserRegister3DDisto()
        {
        }

        public bool Success
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }
    }
}
