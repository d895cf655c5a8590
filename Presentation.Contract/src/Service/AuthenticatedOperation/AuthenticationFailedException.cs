/*
 * Exception for failed authentication; its only constructor takes both a message and an inner
 * cause.
 */
using System;

namespace Presentation.Contract.Service.AuthenticatedOperation
{
    public class AuthenticationFailedException : Exception
    {
        public AuthenticationFailedException(string message, Exception innerException) 
            : base(message, innerException)
        { }
    }
}
