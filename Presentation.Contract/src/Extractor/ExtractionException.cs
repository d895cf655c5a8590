/*
 * Exception for failed data extraction that can carry a message, a cause, or both.
 */
using System;

namespace Presentation.Contract.Extractor
{
    public class ExtractionException : Exception
    {
        public ExtractionException(string message) : base(message) { }

        /// <summary>
        /// Falls back to a fixed generic message when only the cause is known.
        /// </summary>
        public ExtractionException(Exception innerException) : base("An extraction exception occurred", innerException) { }
        public ExtractionException(string message, Exception innerException) : base(message, innerException) { }
    }
}
