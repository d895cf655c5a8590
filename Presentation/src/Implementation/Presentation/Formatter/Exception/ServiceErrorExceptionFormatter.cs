/*
 * Produces display text for a service error: when an error code is present it returns a generic
 * line built from that code, otherwise the exception's own message.
 */
using Common.Extension;
using Presentation.Contract.Formatter.Exception;
using System;

namespace Presentation.Implementation.Presentation.Formatter.Exception
{
    public class ServiceErrorExceptionFormatter : IServiceErrorExceptionFormatter
    {
        public string? Format(ServiceErrorException serviceErrorException)
        {
            serviceErrorException.AssertNotNull(nameof(serviceErrorException));

            // For example, code "E42" gives "Error E42 - no mapped error message"; a null or empty
            // code falls back to Message.
            return !string.IsNullOrEmpty(serviceErrorException.ErrorCode) ?
                "Error " + serviceErrorException.ErrorCode + " - no mapped error message" :
                serviceErrorException.Message;
        }
    }
}
