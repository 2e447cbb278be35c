namespace EvneVan.PrecisionLaserTemplator.Exceptions
{
    using System;

    /// <summary>
    /// Exception used by Clean tool to detect when the tool should cancel clean operation
    /// </summary>
    public class CleanException : Exception
    {
        /// <summary>
        /// The standard exception constructors; the protected one lets the exception be rebuilt
        /// from serialized data.
        /// </summary>
        public CleanException() : base() { }
        public CleanException(string message) : base(message) { }
        public CleanException(string message, System.Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Needed for deserialization, for example when the exception crosses an application
        /// domain.
        /// </summary>
        protected CleanException(System.Runtime.Serialization.SerializationInfo info,
       System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
