using System;

namespace Presentation.Contract.Formatter.Exception
{
    public interface IServiceErrorExceptionFormatter
    {
        /// <summary>
        /// The message to show the user for a server's error answer.
        /// </summary>
        string Format(ServiceErrorException serviceErrorException);
    }
}
