/*
 * An exception carrying a message, an inner exception and an optional error code, declared in the
 * System namespace; ErrorCode is null when none is given.
 */
using System;

namespace System
{
    public class ServiceErrorException : Exception
    {
        private readonly string _errorCode;

        public ServiceErrorException(string message, Exception exception, string errorCode = null)
            : base(message, exception)
        {
            _errorCode = errorCode;
        }

        public string ErrorCode
        {
            get { return _errorCode; }
        }
    }
}
