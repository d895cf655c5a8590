/*
 * Rendering exception that carries a severity alongside its message and inner exception. Callers
 * that omit the severity get Critical, and the value cannot change after construction.
 */
namespace Presentation.Exceptions
{
    using System;

    public class ViewerControlRenderingException : Exception
    {
        public ViewerControlRenderingException(
            string message,
            Exception innerException,
            RenderingExceptionSeverity severity = RenderingExceptionSeverity.Critical)
            : base(message, innerException)
        {
            this.Severity = severity;
        }

        public RenderingExceptionSeverity Severity { get; }
    }
}
