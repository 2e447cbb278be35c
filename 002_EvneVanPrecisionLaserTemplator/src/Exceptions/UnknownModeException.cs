/*
 * Exception whose overridden Message always returns fixed text naming an unknown mode.
 */
namespace EvneVan.PrecisionLaserTemplator.Exceptions
{
    using System;

    class UnknownModeException : Exception
    {
        public override string Message
        {
            get { return "Unknown Mode"; }
        }
    }
}
