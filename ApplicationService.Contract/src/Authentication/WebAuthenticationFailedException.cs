using System;

namespace ApplicationService.Contract.Authentication
{
    /// <summary>
    /// Represents the exception which is raised when the web authentication has failed.
    /// </summary>
    public class WebAuthenticationFailedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebAuthenticationFailedException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public WebAuthenticationFailedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
