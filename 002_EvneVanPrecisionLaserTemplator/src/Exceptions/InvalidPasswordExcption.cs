/*
 * Exception that always carries a fixed message reporting an invalid password.
 */
namespace EvneVan.PrecisionLaserTemplator.Exceptions
{
    using System;

    public class InvalidPasswordExcption : Exception
    {
        public InvalidPasswordExcption() 
            : base("The provided password is invalid, unable to open file.") {}

    }
}
