/*
 * Bare exception type adding no members beyond those of Exception.
 */
namespace EvneVan.PrecisionLaserTemplator.Exceptions
{
    using System;

    public class InvalidTrialStartException : Exception
    {
    }
}
