using System;

namespace ApplicationService.Contract.File
{
    /// <summary>
    /// Represents the exception which is raised when the thumbnail image could not be generated.
    /// </summary>
    public class ThumbnailCannotBeGeneratedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailCannotBeGeneratedException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public ThumbnailCannotBeGeneratedException(string message) : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailCannotBeGeneratedException"/> class.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public ThumbnailCannotBeGeneratedException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
