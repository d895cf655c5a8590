/*
 * General-purpose exception that carries a message and an optional inner exception, which is null
 * when omitted.
 */
using System;

namespace Business.Contract.Exceptions
{
    public class BusinessSanityException : Exception
    {
        public BusinessSanityException(
            string message,
            Exception innerException
            = null) : base(message, innerException)
        {
        }
    }
}
